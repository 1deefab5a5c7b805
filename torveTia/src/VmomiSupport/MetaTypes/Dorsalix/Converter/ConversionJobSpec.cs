/*
 * Path views over a conversion job spec. Name, description and shutdownSource are typed leaves,
 * while source and conversionParams return nested views that continue the path. As elsewhere, each
 * accessor appends _Resolver and the wire name to the current path and builds a fresh object, and
 * the root from PropertyPath starts at an empty path.
 */
namespace VmomiSupport.MetaTypes.Dorsalix.Converter
{
   /// <summary>
   /// This data object type encapsulates the job spec parameters for a
   /// conversion.
   /// </summary>
   public partial class ConversionJobSpec : global::VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.ConversionJobSpec);
      public ConversionJobSpec(System.Type pt, string pp) : 
            base(pt, pp)
      {
      }
      protected override System.Type GetMyType()
      {
         return MirroredType;
      }
      /// <summary>
      /// Each read builds a new root ConversionJobSpec view over MirroredType; new hides the
      /// DynamicData version so the result is typed as this class.
      /// </summary>
      public static new ConversionJobSpec PropertyPath
      {
         get
         {
            return new ConversionJobSpec(MirroredType, "");
         }
      }
      public global::VirtualInfrastructure.PropertyPath Name
      {
         get
         {
            return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "name", typeof(string));
         }
      }
      public global::VirtualInfrastructure.PropertyPath Description
      {
         get
         {
            return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "description", typeof(string));
         }
      }
      /// <summary>
      /// The Dorsalix.Converter.ComputerSpec describes a source computer or
      /// virtual machine.
      /// </summary>
      public global::VmomiSupport.MetaTypes.Dorsalix.Converter.ComputerSpec Source
      {
         get
         {
            // Returns a ComputerSpec view, so job.Source.Location reaches the location block with
            // two more resolver-joined segments, "source" then "location".
            return new global::VmomiSupport.MetaTypes.Dorsalix.Converter.ComputerSpec(this._Provider, this._Path + this._Resolver + "source");
         }
      }
      public global::VmomiSupport.MetaTypes.Dorsalix.Converter.ConversionParams ConversionParams
      {
         get
         {
            return new global::VmomiSupport.MetaTypes.Dorsalix.Converter.ConversionParams(this._Provider, this._Path + this._Resolver + "conversionParams");
         }
      }
      public global::VirtualInfrastructure.PropertyPath ShutdownSource
      {
         get
         {
            // Nullable bool leaf, so the path for this flag admits an absent value.
            return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "shutdownSource", typeof(System.Nullable<bool>));
         }
      }
   }
}
