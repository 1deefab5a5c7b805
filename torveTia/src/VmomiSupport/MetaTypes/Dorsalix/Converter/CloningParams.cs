/*
 * Builds typed property-path views over a cloning-parameters data object and its nested
 * basic-hardware block. Each view holds a provider and a path string, and every accessor returns a
 * fresh view or a leaf PropertyPath whose path is the current path plus _Resolver plus a wire
 * field name. Chaining accessors therefore only concatenates strings and reads no object data.
 * Starting from the static PropertyPath root, whose path is empty,
 * CloningParams.PropertyPath.BasicHardwareParams_.NumCPUs yields "" + R + "basicHardwareParams" +
 * R + "numCPUs", where R is the _Resolver of each view in turn.
 */
namespace VmomiSupport.MetaTypes.Dorsalix.Converter
{
   /// <summary>
   /// This data object type encapsulates the parameters for a clone operation.
   /// </summary>
   public partial class CloningParams : global::VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      /// <summary>
      /// GetMyType returns this type, and the root view uses it as its provider; the nested class
      /// below declares its own field of the same name, which hides this one inside it.
      /// </summary>
      private static System.Type MirroredType = typeof(global::Dorsalix.Converter.CloningParams);
      public partial class BasicHardwareParams : global::VmomiSupport.MetaTypes.Vmomi.DynamicData
      {
         /// <summary>
         /// Hides the enclosing class's MirroredType, so GetMyType and PropertyPath in this nested
         /// view report the nested BasicHardwareParams type rather than CloningParams.
         /// </summary>
         private static System.Type MirroredType = typeof(global::Dorsalix.Converter.CloningParams.BasicHardwareParams);
         #region . Constructors .

         public BasicHardwareParams(System.Type pt, string pp) : 
               base(pt, pp)
         {
         }
         #endregion
         protected override System.Type GetMyType()
         {
            return MirroredType;
         }
         /// <summary>
         /// Hides the inherited static PropertyPath so the root comes back typed as this nested
         /// view; each get builds a new instance with an empty path.
         /// </summary>
         public static new CloningParams.BasicHardwareParams PropertyPath
         {
            get
            {
               return new CloningParams.BasicHardwareParams(MirroredType, "");
            }
         }
         /// <summary>
         /// The number of CPUs on the virtual machine destination.
         /// </summary>
         public global::VirtualInfrastructure.PropertyPath NumCPUs
         {
            get
            {
               // The third argument records the leaf's CLR type: nullable int here and for
               // numCoresPerSocket, while memoryMB below uses nullable long.
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "numCPUs", typeof(System.Nullable<int>));
            }
         }
         /// <summary>
         /// The number of cores per socket on the virtual machine destination.
         /// </summary>
         public global::VirtualInfrastructure.PropertyPath NumCoresPerSocket
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "numCoresPerSocket", typeof(System.Nullable<int>));
            }
         }
         /// <summary>
         /// The size of memory on the virtual machine destination.
         /// </summary>
         public global::VirtualInfrastructure.PropertyPath MemoryMB
         {
            get
            {
               return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "memoryMB", typeof(System.Nullable<long>));
            }
         }
      }
      public CloningParams(System.Type pt, string pp) : 
            base(pt, pp)
      {
      }
      protected override System.Type GetMyType()
      {
         return MirroredType;
      }
      public static new CloningParams PropertyPath
      {
         get
         {
            return new CloningParams(MirroredType, "");
         }
      }
      public global::VmomiSupport.MetaTypes.Dorsalix.Converter.TargetVmSpec Target
      {
         get
         {
            // Target and StorageParams return nested views rather than leaves, so callers can keep
            // appending resolver-joined segments after "target" or "storageParams".
            return new global::VmomiSupport.MetaTypes.Dorsalix.Converter.TargetVmSpec(this._Provider, this._Path + this._Resolver + "target");
         }
      }
      public global::VmomiSupport.MetaTypes.Dorsalix.Converter.StorageParams StorageParams
      {
         get
         {
            return new global::VmomiSupport.MetaTypes.Dorsalix.Converter.StorageParams(this._Provider, this._Path + this._Resolver + "storageParams");
         }
      }
      /// <summary>
      /// A member named BasicHardwareParams would clash with the nested type of that name, which C#
      /// does not allow, so the accessor carries a trailing underscore while the wire segment stays
      /// "basicHardwareParams".
      /// </summary>
      public CloningParams.BasicHardwareParams BasicHardwareParams_
      {
         get
         {
            return new CloningParams.BasicHardwareParams(this._Provider, this._Path + this._Resolver + "basicHardwareParams");
         }
      }
   }
}
