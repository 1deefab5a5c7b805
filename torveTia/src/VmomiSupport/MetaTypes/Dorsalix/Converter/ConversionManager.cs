/*
 * Exposes a managed-object view for the conversion manager: a static table of method-name handles,
 * a converterConfigured property path, and an array container indexed by object reference. The
 * static constructor sets MirroredType, builds a MethodNameProvider over it and fills every
 * handle. C# runs it before the first static member access or instance creation, so GetMyType,
 * PropertyPath and the handles are set before any caller reads them. The array view appends a
 * quoted key to its path for each element and reaches length through _Resolver.
 */
namespace VmomiSupport.MetaTypes.Dorsalix.Converter
{
   /// <summary>
   /// This View renders a ConversionManager Managed Object.
   /// </summary>
   public partial class ConversionManager : global::VmomiSupport.MetaTypes.Vmomi.ManagedEntity
   {
      /// <summary>
      /// No initializer: it is assigned first in the static constructor, because the
      /// MethodNameProvider built right after it needs the value.
      /// </summary>
      private static System.Type MirroredType;
      /// <summary>
      /// Inherited handles are hidden with new and start as null. Static field initializers run
      /// before the static constructor body, which then assigns the provider's result to each of
      /// these 22 fields.
      /// </summary>
      public static new readonly VirtualInfrastructure.MethodName SetCustomValue = null;
      public static new readonly VirtualInfrastructure.MethodName GetValue = null;
      public static new readonly VirtualInfrastructure.MethodName GetAvailableField = null;
      public static new readonly VirtualInfrastructure.MethodName Reload = null;
      public static new readonly VirtualInfrastructure.MethodName Rename = null;
      public static new readonly VirtualInfrastructure.MethodName Destroy = null;
      public static new readonly VirtualInfrastructure.MethodName AddTag = null;
      public static new readonly VirtualInfrastructure.MethodName RemoveTag = null;
      public static new readonly VirtualInfrastructure.MethodName GetParent = null;
      public static new readonly VirtualInfrastructure.MethodName GetCustomValue = null;
      public static new readonly VirtualInfrastructure.MethodName GetOverallStatus = null;
      public static new readonly VirtualInfrastructure.MethodName GetConfigStatus = null;
      public static new readonly VirtualInfrastructure.MethodName GetConfigIssue = null;
      public static new readonly VirtualInfrastructure.MethodName GetEffectiveRole = null;
      public static new readonly VirtualInfrastructure.MethodName GetPermission = null;
      public static new readonly VirtualInfrastructure.MethodName GetName = null;
      public static new readonly VirtualInfrastructure.MethodName GetDisabledMethod = null;
      public static new readonly VirtualInfrastructure.MethodName GetRecentTask = null;
      public static new readonly VirtualInfrastructure.MethodName GetDeclaredAlarmState = null;
      public static new readonly VirtualInfrastructure.MethodName GetTriggeredAlarmState = null;
      public static new readonly VirtualInfrastructure.MethodName IsAlarmActionsEnabled = null;
      public static new readonly VirtualInfrastructure.MethodName GetTag = null;
      /// <summary>
      /// Handles for this class's own operations and getter; being readonly, they can be set only
      /// by the static constructor.
      /// </summary>
      public static readonly VirtualInfrastructure.MethodName PrepareForConversion;
      public static readonly VirtualInfrastructure.MethodName ConvertVm;
      public static readonly VirtualInfrastructure.MethodName CleanupAfterConversion;
      public static readonly VirtualInfrastructure.MethodName IsConverterConfigured;
      public ConversionManager(System.Type pt, string pp) : 
            base(pt, pp)
      {
      }
      protected override System.Type GetMyType()
      {
         return MirroredType;
      }
      public static new ConversionManager PropertyPath
      {
         get
         {
            return new ConversionManager(MirroredType, "");
         }
      }
      static ConversionManager()
      {
         MirroredType = typeof(global::Dorsalix.Converter.ConversionManager);
         // Built from MirroredType, so this line must stay after the assignment above; each
         // indexer call passes a pair of names.
         global::VirtualInfrastructure.MethodNameProvider ___provider = new global::VirtualInfrastructure.MethodNameProvider(MirroredType);
         // For operations the second name is the first with a lowercase initial; for the Get and
         // Is entries further down, both names are identical.
         SetCustomValue = ___provider["SetCustomValue", "setCustomValue"];
         Reload = ___provider["Reload", "reload"];
         Rename = ___provider["Rename", "rename"];
         Destroy = ___provider["Destroy", "destroy"];
         AddTag = ___provider["AddTag", "addTag"];
         RemoveTag = ___provider["RemoveTag", "removeTag"];
         PrepareForConversion = ___provider["PrepareForConversion", "prepareForConversion"];
         ConvertVm = ___provider["ConvertVm", "convertVm"];
         CleanupAfterConversion = ___provider["CleanupAfterConversion", "cleanupAfterConversion"];
         GetValue = ___provider["GetValue", "GetValue"];
         GetAvailableField = ___provider["GetAvailableField", "GetAvailableField"];
         GetParent = ___provider["GetParent", "GetParent"];
         GetCustomValue = ___provider["GetCustomValue", "GetCustomValue"];
         GetOverallStatus = ___provider["GetOverallStatus", "GetOverallStatus"];
         GetConfigStatus = ___provider["GetConfigStatus", "GetConfigStatus"];
         GetConfigIssue = ___provider["GetConfigIssue", "GetConfigIssue"];
         GetEffectiveRole = ___provider["GetEffectiveRole", "GetEffectiveRole"];
         GetPermission = ___provider["GetPermission", "GetPermission"];
         GetName = ___provider["GetName", "GetName"];
         GetDisabledMethod = ___provider["GetDisabledMethod", "GetDisabledMethod"];
         GetRecentTask = ___provider["GetRecentTask", "GetRecentTask"];
         GetDeclaredAlarmState = ___provider["GetDeclaredAlarmState", "GetDeclaredAlarmState"];
         GetTriggeredAlarmState = ___provider["GetTriggeredAlarmState", "GetTriggeredAlarmState"];
         IsAlarmActionsEnabled = ___provider["IsAlarmActionsEnabled", "IsAlarmActionsEnabled"];
         GetTag = ___provider["GetTag", "GetTag"];
         IsConverterConfigured = ___provider["IsConverterConfigured", "IsConverterConfigured"];
      }
      /// <summary>
      /// Typed as non-nullable bool, unlike the nullable leaves of the data-object views.
      /// </summary>
      public global::VirtualInfrastructure.PropertyPath ConverterConfigured
      {
         get
         {
            return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "converterConfigured", typeof(bool));
         }
      }
   }
   /// <summary>
   /// This container materializes an Array of ConversionManager Managed Objects.
   /// </summary>
   public partial class ConversionManagerArray : global::VmomiSupport.PropertyContainer
   {
      public ConversionManagerArray(System.Type pt, string pp) : 
            base(pt, pp)
      {
      }
      /// <summary>
      /// Indexes by the managed-object reference: QK(key) is appended directly to the path with no
      /// _Resolver in between.
      /// </summary>
      public global::VmomiSupport.MetaTypes.Dorsalix.Converter.ConversionManager this[global::Dorsalix.Converter.ConversionManager key]
      {
         get
         {
            return new global::VmomiSupport.MetaTypes.Dorsalix.Converter.ConversionManager(this._Provider, this._Path + global::VmomiSupport.PropertyContainer.QK(key));
         }
      }
      public global::VirtualInfrastructure.PropertyPath Length
      {
         get
         {
            // Length uses _Resolver and, unlike the typed leaves, passes no value type to
            // PropertyPath.
            return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "length");
         }
      }
   }
}
