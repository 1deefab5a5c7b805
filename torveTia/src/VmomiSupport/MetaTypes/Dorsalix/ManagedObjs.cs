/*
 * Describes the properties and method names of the Dorsalix Folder, HostPersistData and HostSystem
 * types as chainable path objects. Each class mirrors one global::Dorsalix type, reported through
 * GetMyType, and exposes a static PropertyPath root with an empty path. Each named property getter
 * appends _Resolver and a lower-camel property name to the current _Path. It wraps the result
 * either in a leaf PropertyPath tagged with a CLR type or in another meta type that can be walked
 * further. Folder and HostSystem also set a MethodName for each operation and accessor once, in a
 * static constructor, from a MethodNameProvider built on the mirrored type. The two Array classes
 * reach one element by appending a key-derived suffix to the path.
 */
using System;
using VirtualInfrastructure;
using VmomiSupport;
using VmomiSupport.MetaTypes.Vmomi;

namespace VmomiSupport.MetaTypes.Dorsalix
{
    /// <summary>
    /// Path builder for a Dorsalix Folder. It adds three properties of its own and a set of static
    /// method names to what the ManagedEntity meta type provides.
    /// </summary>
    public class Folder : VmomiSupport.MetaTypes.Vmomi.ManagedEntity
    {
        /// <summary>
        /// Leaf path to changeVersion, typed as String. Each call builds a fresh PropertyPath and
        /// nothing is cached. Starting from Folder.PropertyPath, whose path is empty, the result's
        /// path is "" + _Resolver + "changeVersion".
        /// </summary>
        public VirtualInfrastructure.PropertyPath ChangeVersion { get { return new VirtualInfrastructure.PropertyPath(base._Provider, base._Path + base._Resolver + "changeVersion", typeof(System.String)); } }
        /// <summary>
        /// Leaf typed as TypeArray, the CLR type carried with the path.
        /// </summary>
        public VirtualInfrastructure.PropertyPath ChildType { get { return new VirtualInfrastructure.PropertyPath(base._Provider, base._Path + base._Resolver + "childType", typeof(VirtualInfrastructure.TypeArray)); } }
        /// <summary>
        /// Returns a ManagedEntityArray instead of a leaf, so the path can be extended further
        /// through that array type.
        /// </summary>
        public VmomiSupport.MetaTypes.Vmomi.ManagedEntityArray ChildEntity { get { return new VmomiSupport.MetaTypes.Vmomi.ManagedEntityArray(base._Provider, base._Path + base._Resolver + "childEntity"); } }

        #region Methods
        /// <summary>
        /// These are static readonly and are set once in the static constructor. A field added here
        /// keeps its default value unless it is also assigned there. Beyond the 22 shared with
        /// HostSystem, Folder adds AddStandaloneHost and one accessor for each of its three
        /// properties.
        /// </summary>
        public static readonly VirtualInfrastructure.MethodName SetCustomValue;
        public static readonly VirtualInfrastructure.MethodName GetValue;
        public static readonly VirtualInfrastructure.MethodName GetAvailableField;
        public static readonly VirtualInfrastructure.MethodName Reload;
        public static readonly VirtualInfrastructure.MethodName Rename;
        public static readonly VirtualInfrastructure.MethodName Destroy;
        public static readonly VirtualInfrastructure.MethodName AddTag;
        public static readonly VirtualInfrastructure.MethodName RemoveTag;
        public static readonly VirtualInfrastructure.MethodName GetParent;
        public static readonly VirtualInfrastructure.MethodName GetCustomValue;
        public static readonly VirtualInfrastructure.MethodName GetOverallStatus;
        public static readonly VirtualInfrastructure.MethodName GetConfigStatus;
        public static readonly VirtualInfrastructure.MethodName GetConfigIssue;
        public static readonly VirtualInfrastructure.MethodName GetEffectiveRole;
        public static readonly VirtualInfrastructure.MethodName GetPermission;
        public static readonly VirtualInfrastructure.MethodName GetName;
        public static readonly VirtualInfrastructure.MethodName GetDisabledMethod;
        public static readonly VirtualInfrastructure.MethodName GetRecentTask;
        public static readonly VirtualInfrastructure.MethodName GetDeclaredAlarmState;
        public static readonly VirtualInfrastructure.MethodName GetTriggeredAlarmState;
        public static readonly VirtualInfrastructure.MethodName IsAlarmActionsEnabled;
        public static readonly VirtualInfrastructure.MethodName GetTag;
        public static readonly VirtualInfrastructure.MethodName AddStandaloneHost;
        public static readonly VirtualInfrastructure.MethodName GetChangeVersion;
        public static readonly VirtualInfrastructure.MethodName GetChildType;
        public static readonly VirtualInfrastructure.MethodName GetChildEntity;
        #endregion

        /// <summary>
        /// Static field initializers run before the static constructor body, so MirroredType is
        /// already set when that constructor builds its MethodNameProvider. Moving this assignment
        /// into the constructor after that call would hand the provider null.
        /// </summary>
        private static Type MirroredType = typeof(global::Dorsalix.Folder);
        /// <summary>
        /// Reports the Dorsalix type this meta type describes, overriding the base class's answer.
        /// </summary>
        protected override Type GetMyType()
        {
            return MirroredType;
        }
        static Folder()
        {
            // One provider, built on the mirrored type, resolves every name below.
            VirtualInfrastructure.MethodNameProvider mnp = new VirtualInfrastructure.MethodNameProvider(MirroredType);
            // Operations pass the C# name and the same name with a lower-case first letter, for
            // example "SetCustomValue" and "setCustomValue".
            SetCustomValue = mnp["SetCustomValue", "setCustomValue"];
            Reload = mnp["Reload", "reload"];
            Rename = mnp["Rename", "rename"];
            Destroy = mnp["Destroy", "destroy"];
            AddTag = mnp["AddTag", "addTag"];
            RemoveTag = mnp["RemoveTag", "removeTag"];
            AddStandaloneHost = mnp["AddStandaloneHost", "addStandaloneHost"];
            // Accessors such as GetValue pass the same string in both slots instead of a
            // lower-cased form.
            GetValue = mnp["GetValue", "GetValue"];
            GetAvailableField = mnp["GetAvailableField", "GetAvailableField"];
            GetParent = mnp["GetParent", "GetParent"];
            GetCustomValue = mnp["GetCustomValue", "GetCustomValue"];
            GetOverallStatus = mnp["GetOverallStatus", "GetOverallStatus"];
            GetConfigStatus = mnp["GetConfigStatus", "GetConfigStatus"];
            GetConfigIssue = mnp["GetConfigIssue", "GetConfigIssue"];
            GetEffectiveRole = mnp["GetEffectiveRole", "GetEffectiveRole"];
            GetPermission = mnp["GetPermission", "GetPermission"];
            GetName = mnp["GetName", "GetName"];
            GetDisabledMethod = mnp["GetDisabledMethod", "GetDisabledMethod"];
            GetRecentTask = mnp["GetRecentTask", "GetRecentTask"];
            GetDeclaredAlarmState = mnp["GetDeclaredAlarmState", "GetDeclaredAlarmState"];
            GetTriggeredAlarmState = mnp["GetTriggeredAlarmState", "GetTriggeredAlarmState"];
            IsAlarmActionsEnabled = mnp["IsAlarmActionsEnabled", "IsAlarmActionsEnabled"];
            GetTag = mnp["GetTag", "GetTag"];
            GetChangeVersion = mnp["GetChangeVersion", "GetChangeVersion"];
            GetChildType = mnp["GetChildType", "GetChildType"];
            GetChildEntity = mnp["GetChildEntity", "GetChildEntity"];
        }
        /// <summary>
        /// pt and pp go straight to ManagedEntity. PropertyPath below supplies the mirrored type
        /// and an empty path.
        /// </summary>
        public Folder(System.Type pt, string pp) : base(pt, pp)
        {
        }
        /// <summary>
        /// Root of every Folder path, and a new instance with path "" on each access.
        /// Folder.PropertyPath.ChildEntity, for example, starts from it.
        /// </summary>
        public static Folder PropertyPath { get { return new Folder(MirroredType, ""); } }

    }
    /// <summary>
    /// Path container for a collection of folders, whose elements are reached by a Folder key
    /// rather than by position.
    /// </summary>
    public class FolderArray : VmomiSupport.PropertyContainer
    {
        public FolderArray(System.Type pt, string pp) : base(pt, pp) { }
        /// <summary>
        /// Appends the QK result for key directly to _Path, without the _Resolver the named
        /// properties insert. It wraps the result as a Folder so further properties can chain from
        /// that element.
        /// </summary>
        public Folder this[global::Dorsalix.Folder key] { get { return new Folder(base._Provider, base._Path + PropertyContainer.QK(key)); } }
        /// <summary>
        /// Leaf path to the collection's length. Unlike the typed leaves in the named properties,
        /// no CLR type is passed.
        /// </summary>
        public VirtualInfrastructure.PropertyPath Length { get { return new VirtualInfrastructure.PropertyPath(base._Provider, base._Path + base._Resolver + "length"); } }
    }

    /// <summary>
    /// Path builder for the HostPersistData data object. It has properties but declares no method
    /// names.
    /// </summary>
    public class HostPersistData : VmomiSupport.MetaTypes.Vmomi.DynamicData
    {
        /// <summary>
        /// Leaf typed as global::Vmomi.HostSystem.ConnectionState.
        /// </summary>
        public VirtualInfrastructure.PropertyPath ConnectState { get { return new VirtualInfrastructure.PropertyPath(base._Provider, base._Path + base._Resolver + "connectState", typeof(global::Vmomi.HostSystem.ConnectionState)); } }
        /// <summary>
        /// Returns the Vmomi Host.ConnectSpec meta type, so that type's own properties can be
        /// addressed below connectSpec.
        /// </summary>
        public VmomiSupport.MetaTypes.Vmomi.Host.ConnectSpec ConnectSpec { get { return new VmomiSupport.MetaTypes.Vmomi.Host.ConnectSpec(base._Provider, base._Path + base._Resolver + "connectSpec"); } }

        /// <summary>
        /// Same mirrored-type pattern as Folder; GetMyType returns it.
        /// </summary>
        private static Type MirroredType = typeof(global::Dorsalix.HostPersistData);
        protected override Type GetMyType()
        {
            return MirroredType;
        }
        public HostPersistData(System.Type pt, string pp) : base(pt, pp)
        {
        }
        public static HostPersistData PropertyPath { get { return new HostPersistData(MirroredType, ""); } }

    }
    /// <summary>
    /// Path builder for a Dorsalix HostSystem. Its properties mix leaf paths for single values with
    /// nested Vmomi meta types for structured data.
    /// </summary>
    public class HostSystem : VmomiSupport.MetaTypes.Vmomi.ManagedEntity
    {
        /// <summary>
        /// Nested meta types extend the path. HostSystem.PropertyPath.Runtime, for example, yields
        /// a RuntimeInfo whose path is "" + _Resolver + "runtime", and its own properties append
        /// further segments.
        /// </summary>
        public VmomiSupport.MetaTypes.Vmomi.Host.RuntimeInfo Runtime { get { return new VmomiSupport.MetaTypes.Vmomi.Host.RuntimeInfo(base._Provider, base._Path + base._Resolver + "runtime"); } }
        public VmomiSupport.MetaTypes.Vmomi.Host.Summary Summary { get { return new VmomiSupport.MetaTypes.Vmomi.Host.Summary(base._Provider, base._Path + base._Resolver + "summary"); } }
        public VmomiSupport.MetaTypes.Vmomi.Vm.ConfigOption ConfigOption { get { return new VmomiSupport.MetaTypes.Vmomi.Vm.ConfigOption(base._Provider, base._Path + base._Resolver + "configOption"); } }
        public VmomiSupport.MetaTypes.Vmomi.Vm.ConfigTarget ConfigTarget { get { return new VmomiSupport.MetaTypes.Vmomi.Vm.ConfigTarget(base._Provider, base._Path + base._Resolver + "configTarget"); } }
        public VmomiSupport.MetaTypes.Vmomi.Host.HardwareInfo Hardware { get { return new VmomiSupport.MetaTypes.Vmomi.Host.HardwareInfo(base._Provider, base._Path + base._Resolver + "hardware"); } }
        public VmomiSupport.MetaTypes.Vmomi.Host.Capability Capability { get { return new VmomiSupport.MetaTypes.Vmomi.Host.Capability(base._Provider, base._Path + base._Resolver + "capability"); } }
        public VirtualInfrastructure.PropertyPath ChangeVersion { get { return new VirtualInfrastructure.PropertyPath(base._Provider, base._Path + base._Resolver + "changeVersion", typeof(System.String)); } }
        public VmomiSupport.MetaTypes.Vmomi.Host.ConfigInfo Config { get { return new VmomiSupport.MetaTypes.Vmomi.Host.ConfigInfo(base._Provider, base._Path + base._Resolver + "config"); } }
        public VirtualMachineArray Vm { get { return new VirtualMachineArray(base._Provider, base._Path + base._Resolver + "vm"); } }
        /// <summary>
        /// Leaf typed as Vmomi Datastore.SummaryArray, so it ends the chain rather than offering
        /// further properties like the nested meta types above.
        /// </summary>
        public VirtualInfrastructure.PropertyPath DatastoreSummary { get { return new VirtualInfrastructure.PropertyPath(base._Provider, base._Path + base._Resolver + "datastoreSummary", typeof(global::Vmomi.Datastore.SummaryArray)); } }
        public VmomiSupport.MetaTypes.Vmomi.Host.NetworkSystem NetworkSystem { get { return new VmomiSupport.MetaTypes.Vmomi.Host.NetworkSystem(base._Provider, base._Path + base._Resolver + "networkSystem"); } }
        /// <summary>
        /// Boolean leaf. Its accessor name below is IsHasVmConnect rather than GetHasVmConnect.
        /// </summary>
        public VirtualInfrastructure.PropertyPath HasVmConnect { get { return new VirtualInfrastructure.PropertyPath(base._Provider, base._Path + base._Resolver + "hasVmConnect", typeof(System.Boolean)); } }
        /// <summary>
        /// Leaf typed with the nested TermServiceState type of global::Dorsalix.HostSystem.
        /// </summary>
        public VirtualInfrastructure.PropertyPath TsState { get { return new VirtualInfrastructure.PropertyPath(base._Provider, base._Path + base._Resolver + "tsState", typeof(global::Dorsalix.HostSystem.TermServiceState)); } }

        #region Methods
        /// <summary>
        /// The first 22 names match Folder's list. The rest are five host operations and one
        /// accessor for each of the 13 HostSystem properties.
        /// </summary>
        public static readonly VirtualInfrastructure.MethodName SetCustomValue;
        public static readonly VirtualInfrastructure.MethodName GetValue;
        public static readonly VirtualInfrastructure.MethodName GetAvailableField;
        public static readonly VirtualInfrastructure.MethodName Reload;
        public static readonly VirtualInfrastructure.MethodName Rename;
        public static readonly VirtualInfrastructure.MethodName Destroy;
        public static readonly VirtualInfrastructure.MethodName AddTag;
        public static readonly VirtualInfrastructure.MethodName RemoveTag;
        public static readonly VirtualInfrastructure.MethodName GetParent;
        public static readonly VirtualInfrastructure.MethodName GetCustomValue;
        public static readonly VirtualInfrastructure.MethodName GetOverallStatus;
        public static readonly VirtualInfrastructure.MethodName GetConfigStatus;
        public static readonly VirtualInfrastructure.MethodName GetConfigIssue;
        public static readonly VirtualInfrastructure.MethodName GetEffectiveRole;
        public static readonly VirtualInfrastructure.MethodName GetPermission;
        public static readonly VirtualInfrastructure.MethodName GetName;
        public static readonly VirtualInfrastructure.MethodName GetDisabledMethod;
        public static readonly VirtualInfrastructure.MethodName GetRecentTask;
        public static readonly VirtualInfrastructure.MethodName GetDeclaredAlarmState;
        public static readonly VirtualInfrastructure.MethodName GetTriggeredAlarmState;
        public static readonly VirtualInfrastructure.MethodName IsAlarmActionsEnabled;
        public static readonly VirtualInfrastructure.MethodName GetTag;
        /// <summary>
        /// Host operations, which the static constructor registers with a lower-camel second name
        /// like the other operations.
        /// </summary>
        public static readonly VirtualInfrastructure.MethodName Reconnect;
        public static readonly VirtualInfrastructure.MethodName Disconnect;
        public static readonly VirtualInfrastructure.MethodName Reboot;
        public static readonly VirtualInfrastructure.MethodName Shutdown;
        public static readonly VirtualInfrastructure.MethodName CreateVm;
        public static readonly VirtualInfrastructure.MethodName GetRuntime;
        public static readonly VirtualInfrastructure.MethodName GetSummary;
        public static readonly VirtualInfrastructure.MethodName GetConfigOption;
        public static readonly VirtualInfrastructure.MethodName GetConfigTarget;
        public static readonly VirtualInfrastructure.MethodName GetHardware;
        public static readonly VirtualInfrastructure.MethodName GetCapability;
        public static readonly VirtualInfrastructure.MethodName GetChangeVersion;
        public static readonly VirtualInfrastructure.MethodName GetConfig;
        public static readonly VirtualInfrastructure.MethodName GetVm;
        public static readonly VirtualInfrastructure.MethodName GetDatastoreSummary;
        public static readonly VirtualInfrastructure.MethodName GetNetworkSystem;
        public static readonly VirtualInfrastructure.MethodName IsHasVmConnect;
        public static readonly VirtualInfrastructure.MethodName GetTsState;
        #endregion

        /// <summary>
        /// Initialized before the static constructor body runs, as in Folder.
        /// </summary>
        private static Type MirroredType = typeof(global::Dorsalix.HostSystem);
        protected override Type GetMyType()
        {
            return MirroredType;
        }
        static HostSystem()
        {
            // All 40 names are resolved here from one provider. A declared field left out of this
            // list would keep its default value.
            VirtualInfrastructure.MethodNameProvider mnp = new VirtualInfrastructure.MethodNameProvider(MirroredType);
            SetCustomValue = mnp["SetCustomValue", "setCustomValue"];
            Reload = mnp["Reload", "reload"];
            Rename = mnp["Rename", "rename"];
            Destroy = mnp["Destroy", "destroy"];
            AddTag = mnp["AddTag", "addTag"];
            RemoveTag = mnp["RemoveTag", "removeTag"];
            // Reconnect through CreateVm follow the operation pattern, for example "CreateVm"
            // paired with "createVm".
            Reconnect = mnp["Reconnect", "reconnect"];
            Disconnect = mnp["Disconnect", "disconnect"];
            Reboot = mnp["Reboot", "reboot"];
            Shutdown = mnp["Shutdown", "shutdown"];
            CreateVm = mnp["CreateVm", "createVm"];
            GetValue = mnp["GetValue", "GetValue"];
            GetAvailableField = mnp["GetAvailableField", "GetAvailableField"];
            GetParent = mnp["GetParent", "GetParent"];
            GetCustomValue = mnp["GetCustomValue", "GetCustomValue"];
            GetOverallStatus = mnp["GetOverallStatus", "GetOverallStatus"];
            GetConfigStatus = mnp["GetConfigStatus", "GetConfigStatus"];
            GetConfigIssue = mnp["GetConfigIssue", "GetConfigIssue"];
            GetEffectiveRole = mnp["GetEffectiveRole", "GetEffectiveRole"];
            GetPermission = mnp["GetPermission", "GetPermission"];
            GetName = mnp["GetName", "GetName"];
            GetDisabledMethod = mnp["GetDisabledMethod", "GetDisabledMethod"];
            GetRecentTask = mnp["GetRecentTask", "GetRecentTask"];
            GetDeclaredAlarmState = mnp["GetDeclaredAlarmState", "GetDeclaredAlarmState"];
            GetTriggeredAlarmState = mnp["GetTriggeredAlarmState", "GetTriggeredAlarmState"];
            IsAlarmActionsEnabled = mnp["IsAlarmActionsEnabled", "IsAlarmActionsEnabled"];
            GetTag = mnp["GetTag", "GetTag"];
            // Accessors for HostSystem's own properties repeat the name in both slots, for example
            // "GetRuntime" twice.
            GetRuntime = mnp["GetRuntime", "GetRuntime"];
            GetSummary = mnp["GetSummary", "GetSummary"];
            GetConfigOption = mnp["GetConfigOption", "GetConfigOption"];
            GetConfigTarget = mnp["GetConfigTarget", "GetConfigTarget"];
            GetHardware = mnp["GetHardware", "GetHardware"];
            GetCapability = mnp["GetCapability", "GetCapability"];
            GetChangeVersion = mnp["GetChangeVersion", "GetChangeVersion"];
            GetConfig = mnp["GetConfig", "GetConfig"];
            GetVm = mnp["GetVm", "GetVm"];
            GetDatastoreSummary = mnp["GetDatastoreSummary", "GetDatastoreSummary"];
            GetNetworkSystem = mnp["GetNetworkSystem", "GetNetworkSystem"];
            IsHasVmConnect = mnp["IsHasVmConnect", "IsHasVmConnect"];
            GetTsState = mnp["GetTsState", "GetTsState"];
        }
        /// <summary>
        /// Passes the mirrored type and path through to ManagedEntity.
        /// </summary>
        public HostSystem(System.Type pt, string pp) : base(pt, pp)
        {
        }
        /// <summary>
        /// Fresh root with an empty path on each access; every HostSystem property chain begins
        /// here.
        /// </summary>
        public static HostSystem PropertyPath { get { return new HostSystem(MirroredType, ""); } }

    }
    /// <summary>
    /// Keyed path container for hosts, built like FolderArray.
    /// </summary>
    public class HostSystemArray : VmomiSupport.PropertyContainer
    {
        public HostSystemArray(System.Type pt, string pp) : base(pt, pp) { }
        /// <summary>
        /// Indexing by a Dorsalix HostSystem appends the QK result to _Path with no _Resolver. It
        /// returns a HostSystem meta type for further chaining.
        /// </summary>
        public HostSystem this[global::Dorsalix.HostSystem key] { get { return new HostSystem(base._Provider, base._Path + PropertyContainer.QK(key)); } }
        /// <summary>
        /// Length leaf for the host collection, with no CLR type attached.
        /// </summary>
        public VirtualInfrastructure.PropertyPath Length { get { return new VirtualInfrastructure.PropertyPath(base._Provider, base._Path + base._Resolver + "length"); } }
    }

}
