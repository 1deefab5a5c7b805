/*
 * Exposes the virtual-machine managed object as a path view. The view carries a static table of
 * method-name handles and accessors for capability, config, runtime, summary and related
 * properties, and comes with an array container keyed by object reference. The static constructor
 * assigns MirroredType, builds a MethodNameProvider from it and fills all handles, replacing the
 * null initializers on the inherited ones. C# guarantees it runs before any static member is read
 * or any instance is made. Property accessors pass the current provider and a resolver-joined path
 * either to nested views from the Vmomi view namespace or, for the two summary arrays, to typed
 * PropertyPath leaves.
 */
namespace VmomiSupport.MetaTypes.Dorsalix
{
   /// <summary>
   /// This View renders a VirtualMachine Managed Object.
   /// </summary>
   public partial class VirtualMachine : global::VmomiSupport.MetaTypes.Vmomi.ManagedEntity
   {
      /// <summary>
      /// Set only by the static constructor, so every view of this class reports the
      /// Dorsalix.VirtualMachine type through GetMyType.
      /// </summary>
      private static System.Type MirroredType;
      /// <summary>
      /// Each handle inherited from ManagedEntity is hidden with new, so VirtualMachine.X resolves
      /// to a handle built for the Dorsalix type. The null initializer runs first, and the static
      /// constructor overwrites all 22 of these fields.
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
      /// Handles for operations of this type: the power and lifecycle actions come first, then one
      /// getter handle named after each property accessor below.
      /// </summary>
      public static readonly VirtualInfrastructure.MethodName Reconfigure;
      public static readonly VirtualInfrastructure.MethodName PowerOn;
      public static readonly VirtualInfrastructure.MethodName PowerOff;
      public static readonly VirtualInfrastructure.MethodName Suspend;
      public static readonly VirtualInfrastructure.MethodName Reset;
      public static readonly VirtualInfrastructure.MethodName ShutdownGuest;
      public static readonly VirtualInfrastructure.MethodName Unregister;
      public static readonly VirtualInfrastructure.MethodName GetCapability;
      public static readonly VirtualInfrastructure.MethodName GetConfig;
      public static readonly VirtualInfrastructure.MethodName GetEnvironmentBrowser;
      public static readonly VirtualInfrastructure.MethodName GetResourceConfig;
      public static readonly VirtualInfrastructure.MethodName GetRuntime;
      public static readonly VirtualInfrastructure.MethodName GetSummary;
      public static readonly VirtualInfrastructure.MethodName GetConfigOption;
      public static readonly VirtualInfrastructure.MethodName GetDatastoreSummary;
      public static readonly VirtualInfrastructure.MethodName GetNetworkSummary;
      public static readonly VirtualInfrastructure.MethodName GetConfigTarget;
      /// <summary>
      /// Nested and indexed views call this with the parent's provider and a built path;
      /// PropertyPath calls it with MirroredType and an empty path.
      /// </summary>
      public VirtualMachine(System.Type pt, string pp) : 
            base(pt, pp)
      {
      }
      protected override System.Type GetMyType()
      {
         return MirroredType;
      }
      /// <summary>
      /// Hides ManagedEntity's static PropertyPath; a new root view is built on each get, so two
      /// reads return distinct objects.
      /// </summary>
      public static new VirtualMachine PropertyPath
      {
         get
         {
            return new VirtualMachine(MirroredType, "");
         }
      }
      static VirtualMachine()
      {
         // Must come first: the provider on the next line is built from this value and would
         // receive null otherwise, since an unassigned static reference field is null.
         MirroredType = typeof(global::Dorsalix.VirtualMachine);
         global::VirtualInfrastructure.MethodNameProvider ___provider = new global::VirtualInfrastructure.MethodNameProvider(MirroredType);
         SetCustomValue = ___provider["SetCustomValue", "setCustomValue"];
         Reload = ___provider["Reload", "reload"];
         Rename = ___provider["Rename", "rename"];
         Destroy = ___provider["Destroy", "destroy"];
         AddTag = ___provider["AddTag", "addTag"];
         RemoveTag = ___provider["RemoveTag", "removeTag"];
         // Operation handles pair the .NET name with a lowercase-initial name, while the getter
         // handles further down repeat the same name twice.
         Reconfigure = ___provider["Reconfigure", "reconfigure"];
         PowerOn = ___provider["PowerOn", "powerOn"];
         PowerOff = ___provider["PowerOff", "powerOff"];
         Suspend = ___provider["Suspend", "suspend"];
         Reset = ___provider["Reset", "reset"];
         ShutdownGuest = ___provider["ShutdownGuest", "shutdownGuest"];
         Unregister = ___provider["Unregister", "unregister"];
         // Handles inherited from ManagedEntity and this type's own getter handles are filled in
         // the same pass; the order of assignments inside the constructor does not matter once
         // MirroredType and the provider exist.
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
         GetCapability = ___provider["GetCapability", "GetCapability"];
         GetConfig = ___provider["GetConfig", "GetConfig"];
         GetEnvironmentBrowser = ___provider["GetEnvironmentBrowser", "GetEnvironmentBrowser"];
         GetResourceConfig = ___provider["GetResourceConfig", "GetResourceConfig"];
         GetRuntime = ___provider["GetRuntime", "GetRuntime"];
         GetSummary = ___provider["GetSummary", "GetSummary"];
         GetConfigOption = ___provider["GetConfigOption", "GetConfigOption"];
         GetDatastoreSummary = ___provider["GetDatastoreSummary", "GetDatastoreSummary"];
         GetNetworkSummary = ___provider["GetNetworkSummary", "GetNetworkSummary"];
         GetConfigTarget = ___provider["GetConfigTarget", "GetConfigTarget"];
      }
      /// <summary>
      /// Capability, Config, Runtime and the other nested accessors return view objects, so further
      /// segments can be appended; for example, Config followed by a ConfigInfo field adds a second
      /// resolver-joined segment after "config".
      /// </summary>
      public global::VmomiSupport.MetaTypes.Vmomi.Vm.Capability Capability
      {
         get
         {
            return new global::VmomiSupport.MetaTypes.Vmomi.Vm.Capability(this._Provider, this._Path + this._Resolver + "capability");
         }
      }
      public global::VmomiSupport.MetaTypes.Vmomi.Vm.ConfigInfo Config
      {
         get
         {
            return new global::VmomiSupport.MetaTypes.Vmomi.Vm.ConfigInfo(this._Provider, this._Path + this._Resolver + "config");
         }
      }
      public global::VmomiSupport.MetaTypes.Vmomi.EnvironmentBrowser EnvironmentBrowser
      {
         get
         {
            return new global::VmomiSupport.MetaTypes.Vmomi.EnvironmentBrowser(this._Provider, this._Path + this._Resolver + "environmentBrowser");
         }
      }
      /// <summary>
      /// ResourceConfig returns the shared Vmomi ResourceConfigSpec view, not one from the Vm
      /// sub-namespace like its neighbours.
      /// </summary>
      public global::VmomiSupport.MetaTypes.Vmomi.ResourceConfigSpec ResourceConfig
      {
         get
         {
            return new global::VmomiSupport.MetaTypes.Vmomi.ResourceConfigSpec(this._Provider, this._Path + this._Resolver + "resourceConfig");
         }
      }
      public global::VmomiSupport.MetaTypes.Vmomi.Vm.RuntimeInfo Runtime
      {
         get
         {
            return new global::VmomiSupport.MetaTypes.Vmomi.Vm.RuntimeInfo(this._Provider, this._Path + this._Resolver + "runtime");
         }
      }
      public global::VmomiSupport.MetaTypes.Vmomi.Vm.Summary Summary
      {
         get
         {
            return new global::VmomiSupport.MetaTypes.Vmomi.Vm.Summary(this._Provider, this._Path + this._Resolver + "summary");
         }
      }
      public global::VmomiSupport.MetaTypes.Vmomi.Vm.ConfigOption ConfigOption
      {
         get
         {
            return new global::VmomiSupport.MetaTypes.Vmomi.Vm.ConfigOption(this._Provider, this._Path + this._Resolver + "configOption");
         }
      }
      /// <summary>
      /// A leaf PropertyPath typed as the whole Datastore SummaryArray, rather than an array
      /// container view; networkSummary below takes the same form with the Network SummaryArray.
      /// </summary>
      public global::VirtualInfrastructure.PropertyPath DatastoreSummary
      {
         get
         {
            return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "datastoreSummary", typeof(global::Vmomi.Datastore.SummaryArray));
         }
      }
      public global::VirtualInfrastructure.PropertyPath NetworkSummary
      {
         get
         {
            return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "networkSummary", typeof(global::Vmomi.Network.SummaryArray));
         }
      }
      public global::VmomiSupport.MetaTypes.Vmomi.Vm.ConfigTarget ConfigTarget
      {
         get
         {
            return new global::VmomiSupport.MetaTypes.Vmomi.Vm.ConfigTarget(this._Provider, this._Path + this._Resolver + "configTarget");
         }
      }
   }
   /// <summary>
   /// This container materializes an Array of VirtualMachine Managed Objects.
   /// </summary>
   public partial class VirtualMachineArray : global::VmomiSupport.PropertyContainer
   {
      public VirtualMachineArray(System.Type pt, string pp) : 
            base(pt, pp)
      {
      }
      /// <summary>
      /// The key is the managed-object reference itself; QK turns it into a path segment that is
      /// appended with no _Resolver.
      /// </summary>
      public global::VmomiSupport.MetaTypes.Dorsalix.VirtualMachine this[global::Dorsalix.VirtualMachine key]
      {
         get
         {
            // Each get builds a fresh VirtualMachine view over the container's provider, so the
            // element offers every accessor and handle above.
            return new global::VmomiSupport.MetaTypes.Dorsalix.VirtualMachine(this._Provider, this._Path + global::VmomiSupport.PropertyContainer.QK(key));
         }
      }
      public global::VirtualInfrastructure.PropertyPath Length
      {
         get
         {
            // Unlike the element indexer, Length goes through _Resolver and passes no value type.
            return new global::VirtualInfrastructure.PropertyPath(this._Provider, this._Path + this._Resolver + "length");
         }
      }
   }
}
