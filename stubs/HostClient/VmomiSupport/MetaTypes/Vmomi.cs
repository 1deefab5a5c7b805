// Stand-in for the host client's session layer (VmomiSupport.MetaTypes.Vmomi): property paths and method names
// of the host API's types, in the style of torveTia's VmomiSupport/MetaTypes/Dorsalix files.
// StringArray, ManagedEntityArray: paths to arrays (ManagedEntityArray is indexed by entity).
namespace VmomiSupport.MetaTypes.Vmomi
{
   public class DynamicData : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.DynamicData);
      public DynamicData(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new DynamicData PropertyPath { get { return new DynamicData(MirroredType, ""); } }
   }
   public class MethodFault : DynamicData
   {
      private static System.Type MirroredType = typeof(global::VirtualInfrastructure.MethodFault);
      public MethodFault(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new MethodFault PropertyPath { get { return new MethodFault(MirroredType, ""); } }
      public global::VmomiSupport.MetaTypes.Vmomi.MethodFault Cause { get { return new global::VmomiSupport.MetaTypes.Vmomi.MethodFault(_Provider, _Path + _Resolver + "cause"); } }
   }
   public class ManagedEntity : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.ManagedEntity);
      public static readonly VirtualInfrastructure.MethodName Destroy = new VirtualInfrastructure.MethodNameProvider(MirroredType)["Destroy", "destroy"];
      public static readonly VirtualInfrastructure.MethodName Rename = new VirtualInfrastructure.MethodNameProvider(MirroredType)["Rename", "rename"];
      public ManagedEntity(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new ManagedEntity PropertyPath { get { return new ManagedEntity(MirroredType, ""); } }
      public VirtualInfrastructure.PropertyPath Name { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "name", typeof(System.String)); } }
      public global::VmomiSupport.MetaTypes.Vmomi.ManagedEntity Parent { get { return new global::VmomiSupport.MetaTypes.Vmomi.ManagedEntity(_Provider, _Path + _Resolver + "parent"); } }
      public VirtualInfrastructure.PropertyPath EffectiveRole { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "effectiveRole", typeof(global::VirtualInfrastructure.IntArray)); } }
      public VirtualInfrastructure.PropertyPath Permission { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "permission", typeof(global::Vmomi.AuthorizationManager.PermissionArray)); } }
   }
   public class Folder : ManagedEntity
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Folder);
      public Folder(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new Folder PropertyPath { get { return new Folder(MirroredType, ""); } }
      public global::VmomiSupport.MetaTypes.Vmomi.ManagedEntityArray ChildEntity { get { return new global::VmomiSupport.MetaTypes.Vmomi.ManagedEntityArray(_Provider, _Path + _Resolver + "childEntity"); } }
   }
   public class Datacenter : ManagedEntity
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Datacenter);
      public Datacenter(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new Datacenter PropertyPath { get { return new Datacenter(MirroredType, ""); } }
   }
   public class ComputeResource : ManagedEntity
   {
      private static System.Type MirroredType = typeof(global::Vmomi.ComputeResource);
      public ComputeResource(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new ComputeResource PropertyPath { get { return new ComputeResource(MirroredType, ""); } }
   }
   public class ResourcePool : ManagedEntity
   {
      private static System.Type MirroredType = typeof(global::Vmomi.ResourcePool);
      public ResourcePool(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new ResourcePool PropertyPath { get { return new ResourcePool(MirroredType, ""); } }
   }
   public class HostSystem : ManagedEntity
   {
      private static System.Type MirroredType = typeof(global::Vmomi.HostSystem);
      public HostSystem(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new HostSystem PropertyPath { get { return new HostSystem(MirroredType, ""); } }
      public global::VmomiSupport.MetaTypes.Vmomi.Host.RuntimeInfo Runtime { get { return new global::VmomiSupport.MetaTypes.Vmomi.Host.RuntimeInfo(_Provider, _Path + _Resolver + "runtime"); } }
      public global::VmomiSupport.MetaTypes.Vmomi.Host.Summary Summary { get { return new global::VmomiSupport.MetaTypes.Vmomi.Host.Summary(_Provider, _Path + _Resolver + "summary"); } }
      public global::VmomiSupport.MetaTypes.Vmomi.Host.HardwareInfo Hardware { get { return new global::VmomiSupport.MetaTypes.Vmomi.Host.HardwareInfo(_Provider, _Path + _Resolver + "hardware"); } }
      public VirtualInfrastructure.PropertyPath Datastore { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "datastore", typeof(global::Vmomi.ManagedEntityArray)); } }
      public global::VmomiSupport.MetaTypes.Vmomi.Host.ConfigManager ConfigManager { get { return new global::VmomiSupport.MetaTypes.Vmomi.Host.ConfigManager(_Provider, _Path + _Resolver + "configManager"); } }
   }
   public class VirtualMachine : ManagedEntity
   {
      private static System.Type MirroredType = typeof(global::Vmomi.VirtualMachine);
      public VirtualMachine(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new VirtualMachine PropertyPath { get { return new VirtualMachine(MirroredType, ""); } }
      public global::VmomiSupport.MetaTypes.Vmomi.Vm.RuntimeInfo Runtime { get { return new global::VmomiSupport.MetaTypes.Vmomi.Vm.RuntimeInfo(_Provider, _Path + _Resolver + "runtime"); } }
      public global::VmomiSupport.MetaTypes.Vmomi.Vm.Summary Summary { get { return new global::VmomiSupport.MetaTypes.Vmomi.Vm.Summary(_Provider, _Path + _Resolver + "summary"); } }
      public global::VmomiSupport.MetaTypes.Vmomi.Vm.ConfigInfo Config { get { return new global::VmomiSupport.MetaTypes.Vmomi.Vm.ConfigInfo(_Provider, _Path + _Resolver + "config"); } }
   }
   public class Datastore : ManagedEntity
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Datastore);
      public Datastore(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new Datastore PropertyPath { get { return new Datastore(MirroredType, ""); } }
      public global::VmomiSupport.MetaTypes.Vmomi.Datastore.HostMountArray Host { get { return new global::VmomiSupport.MetaTypes.Vmomi.Datastore.HostMountArray(_Provider, _Path + _Resolver + "host"); } }
      public VirtualInfrastructure.PropertyPath Capability_ { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "capability", typeof(global::Vmomi.Datastore.Capability)); } }
      public VirtualInfrastructure.PropertyPath Summary_ { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "summary", typeof(global::Vmomi.Datastore.Summary)); } }
      public class HostMount : VmomiSupport.MetaTypes.Vmomi.DynamicData
      {
         private static System.Type MirroredType = typeof(global::Vmomi.Datastore.HostMount);
         public HostMount(System.Type pt, string pp) : base(pt, pp) { }
         protected override System.Type GetMyType() { return MirroredType; }
         public static new HostMount PropertyPath { get { return new HostMount(MirroredType, ""); } }
         public VirtualInfrastructure.PropertyPath MountInfo { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "mountInfo", typeof(global::Vmomi.Host.MountInfo)); } }
      }
      /// <summary>The hosts' mounts, indexed by a HostMount whose Key is the host.</summary>
      public class HostMountArray : VmomiSupport.PropertyContainer
      {
         public HostMountArray(System.Type pt, string pp) : base(pt, pp) { }
         protected override System.Type GetMyType() { return typeof(global::VirtualInfrastructure.ArrayObject); }
         public HostMount this[global::Vmomi.Datastore.HostMount key] { get { return new HostMount(_Provider, _Path + QK(key.Key)); } }
      }
   }
   public class Network : ManagedEntity
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Network);
      public Network(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new Network PropertyPath { get { return new Network(MirroredType, ""); } }
   }
   public class EnvironmentBrowser : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.EnvironmentBrowser);
      public EnvironmentBrowser(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new EnvironmentBrowser PropertyPath { get { return new EnvironmentBrowser(MirroredType, ""); } }
   }
   public class UserDirectory : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.UserDirectory);
      public static readonly VirtualInfrastructure.MethodName RetrieveUserGroups = new VirtualInfrastructure.MethodNameProvider(MirroredType)["RetrieveUserGroups", "retrieveUserGroups"];
      public UserDirectory(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new UserDirectory PropertyPath { get { return new UserDirectory(MirroredType, ""); } }
   }
   public class AuthorizationManager : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.AuthorizationManager);
      public static readonly VirtualInfrastructure.MethodName RemoveRole = new VirtualInfrastructure.MethodNameProvider(MirroredType)["RemoveRole", "removeRole"];
      public static readonly VirtualInfrastructure.MethodName RetrieveEntityPermissions = new VirtualInfrastructure.MethodNameProvider(MirroredType)["RetrieveEntityPermissions", "retrieveEntityPermissions"];
      public static readonly VirtualInfrastructure.MethodName SetEntityPermissions = new VirtualInfrastructure.MethodNameProvider(MirroredType)["SetEntityPermissions", "setEntityPermissions"];
      public static readonly VirtualInfrastructure.MethodName RemoveEntityPermission = new VirtualInfrastructure.MethodNameProvider(MirroredType)["RemoveEntityPermission", "removeEntityPermission"];
      public AuthorizationManager(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new AuthorizationManager PropertyPath { get { return new AuthorizationManager(MirroredType, ""); } }
      public VirtualInfrastructure.PropertyPath RoleList { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "roleList", typeof(global::Vmomi.AuthorizationManager.RoleArray)); } }
      public VirtualInfrastructure.PropertyPath PrivilegeList { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "privilegeList", typeof(global::Vmomi.AuthorizationManager.PrivilegeArray)); } }
      public VirtualInfrastructure.PropertyPath Description { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "description", typeof(global::Vmomi.AuthorizationDescription)); } }
   }
   public class SessionManager : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.SessionManager);
      public static readonly VirtualInfrastructure.MethodName SessionIsActive = new VirtualInfrastructure.MethodNameProvider(MirroredType)["SessionIsActive", "sessionIsActive"];
      public SessionManager(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new SessionManager PropertyPath { get { return new SessionManager(MirroredType, ""); } }
      public VirtualInfrastructure.PropertyPath CurrentSession { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "currentSession", typeof(global::Vmomi.UserSession)); } }
   }
   public class ExtensionManager : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.ExtensionManager);
      public static readonly VirtualInfrastructure.MethodName FindExtension = new VirtualInfrastructure.MethodNameProvider(MirroredType)["FindExtension", "findExtension"];
      public ExtensionManager(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new ExtensionManager PropertyPath { get { return new ExtensionManager(MirroredType, ""); } }
   }
   public class ServiceDirectory : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.ServiceDirectory);
      public static readonly VirtualInfrastructure.MethodName QueryServiceEndpointList = new VirtualInfrastructure.MethodNameProvider(MirroredType)["QueryServiceEndpointList", "queryServiceEndpointList"];
      public ServiceDirectory(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new ServiceDirectory PropertyPath { get { return new ServiceDirectory(MirroredType, ""); } }
   }
   public class TaskManager : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.TaskManager);
      public static readonly VirtualInfrastructure.MethodName CreateCollector = new VirtualInfrastructure.MethodNameProvider(MirroredType)["CreateCollector", "createCollectorForTasks"];
      public TaskManager(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new TaskManager PropertyPath { get { return new TaskManager(MirroredType, ""); } }
   }
   public class HistoryCollector : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.HistoryCollector);
      public static readonly VirtualInfrastructure.MethodName SetLatestPageSize = new VirtualInfrastructure.MethodNameProvider(MirroredType)["SetLatestPageSize", "setCollectorPageSize"];
      public static readonly VirtualInfrastructure.MethodName Remove = new VirtualInfrastructure.MethodNameProvider(MirroredType)["Remove", "destroyCollector"];
      public HistoryCollector(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new HistoryCollector PropertyPath { get { return new HistoryCollector(MirroredType, ""); } }
   }
   public class TaskHistoryCollector : HistoryCollector
   {
      private static System.Type MirroredType = typeof(global::Vmomi.TaskHistoryCollector);
      public TaskHistoryCollector(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new TaskHistoryCollector PropertyPath { get { return new TaskHistoryCollector(MirroredType, ""); } }
      public VirtualInfrastructure.PropertyPath LatestPage { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "latestPage", typeof(global::Vmomi.TaskInfoArray)); } }
   }
   public class ProxyService : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.ProxyService);
      public static readonly VirtualInfrastructure.MethodName GetHttpPort = new VirtualInfrastructure.MethodNameProvider(MirroredType)["GetHttpPort", "getHttpPort"];
      public ProxyService(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new ProxyService PropertyPath { get { return new ProxyService(MirroredType, ""); } }
   }
   public class ServiceInstance : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.ServiceInstance);
      public static readonly VirtualInfrastructure.MethodName RetrieveContent = new VirtualInfrastructure.MethodNameProvider(MirroredType)["RetrieveContent", "retrieveContent"];
      public static readonly VirtualInfrastructure.MethodName RetrieveInternalContent = new VirtualInfrastructure.MethodNameProvider(MirroredType)["RetrieveInternalContent", "retrieveInternalContent"];
      public ServiceInstance(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new ServiceInstance PropertyPath { get { return new ServiceInstance(MirroredType, ""); } }
      public global::VmomiSupport.MetaTypes.Vmomi.ServiceInstanceContent Content { get { return new global::VmomiSupport.MetaTypes.Vmomi.ServiceInstanceContent(_Provider, _Path + _Resolver + "content"); } }
   }
   public class ServiceInstanceContent : DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.ServiceInstanceContent);
      public ServiceInstanceContent(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new ServiceInstanceContent PropertyPath { get { return new ServiceInstanceContent(MirroredType, ""); } }
      public global::VmomiSupport.MetaTypes.Vmomi.AboutInfo About { get { return new global::VmomiSupport.MetaTypes.Vmomi.AboutInfo(_Provider, _Path + _Resolver + "about"); } }
      public global::VmomiSupport.MetaTypes.Vmomi.Folder RootFolder { get { return new global::VmomiSupport.MetaTypes.Vmomi.Folder(_Provider, _Path + _Resolver + "rootFolder"); } }
   }
   public class AboutInfo : DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.AboutInfo);
      public AboutInfo(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new AboutInfo PropertyPath { get { return new AboutInfo(MirroredType, ""); } }
      public VirtualInfrastructure.PropertyPath Name { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "name", typeof(System.String)); } }
      public VirtualInfrastructure.PropertyPath Version { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "version", typeof(System.String)); } }
      public VirtualInfrastructure.PropertyPath InstanceUuid { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "instanceUuid", typeof(System.String)); } }
   }
   public class ResourceConfigSpec : DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.ResourceConfigSpec);
      public ResourceConfigSpec(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new ResourceConfigSpec PropertyPath { get { return new ResourceConfigSpec(MirroredType, ""); } }
   }
   public class StringArray : VmomiSupport.PropertyContainer
   {
      public StringArray(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return typeof(global::VirtualInfrastructure.StringArray); }
      public VirtualInfrastructure.PropertyPath Length { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "length"); } }
   }
   public class ManagedEntityArray : VmomiSupport.PropertyContainer
   {
      public ManagedEntityArray(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return typeof(global::Vmomi.ManagedEntityArray); }
      public ManagedEntity this[global::Vmomi.ManagedEntity key] { get { return new ManagedEntity(_Provider, _Path + QK(key)); } }
      public VirtualInfrastructure.PropertyPath Length { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "length"); } }
   }
}

namespace VmomiSupport.MetaTypes.Vmomi.Event
{
   public class EventManager : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Event.EventManager);
      public static readonly VirtualInfrastructure.MethodName CreateCollector = new VirtualInfrastructure.MethodNameProvider(MirroredType)["CreateCollector", "createCollectorForEvents"];
      public EventManager(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new EventManager PropertyPath { get { return new EventManager(MirroredType, ""); } }
   }
   public class EventHistoryCollector : VmomiSupport.MetaTypes.Vmomi.HistoryCollector
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Event.EventHistoryCollector);
      public static readonly VirtualInfrastructure.MethodName ReadNext = new VirtualInfrastructure.MethodNameProvider(MirroredType)["ReadNext", "readNextEvents"];
      public EventHistoryCollector(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new EventHistoryCollector PropertyPath { get { return new EventHistoryCollector(MirroredType, ""); } }
      public VirtualInfrastructure.PropertyPath LatestPage { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "latestPage", typeof(global::Vmomi.Event.EventArray)); } }
   }
}

namespace VmomiSupport.MetaTypes.Vmomi.Core
{
   public class PropertyCollector : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Core.PropertyCollector);
      public static readonly VirtualInfrastructure.MethodName RetrieveContents = new VirtualInfrastructure.MethodNameProvider(MirroredType)["RetrieveContents", "retrieveContents"];
      public static readonly VirtualInfrastructure.MethodName CreateFilter = new VirtualInfrastructure.MethodNameProvider(MirroredType)["CreateFilter", "createFilter"];
      public static readonly VirtualInfrastructure.MethodName WaitForUpdates = new VirtualInfrastructure.MethodNameProvider(MirroredType)["WaitForUpdates", "waitForUpdates"];
      public static readonly VirtualInfrastructure.MethodName DestroyPropertyFilter = new VirtualInfrastructure.MethodNameProvider(MirroredType)["DestroyPropertyFilter", "destroyPropertyFilter"];
      public PropertyCollector(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new PropertyCollector PropertyPath { get { return new PropertyCollector(MirroredType, ""); } }
   }
}

namespace VmomiSupport.MetaTypes.Vmomi.Option
{
   public class ChoiceOption : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Option.ChoiceOption);
      public ChoiceOption(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new ChoiceOption PropertyPath { get { return new ChoiceOption(MirroredType, ""); } }
   }
   public class IntOption : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Option.IntOption);
      public IntOption(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new IntOption PropertyPath { get { return new IntOption(MirroredType, ""); } }
   }
   public class BoolOption : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Option.BoolOption);
      public BoolOption(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new BoolOption PropertyPath { get { return new BoolOption(MirroredType, ""); } }
   }
}

namespace VmomiSupport.MetaTypes.Vmomi.Host
{
   public class Summary : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Host.Summary);
      public Summary(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new Summary PropertyPath { get { return new Summary(MirroredType, ""); } }
      public global::VmomiSupport.MetaTypes.Vmomi.Host.RuntimeInfo Runtime { get { return new global::VmomiSupport.MetaTypes.Vmomi.Host.RuntimeInfo(_Provider, _Path + _Resolver + "runtime"); } }
   }
   public class RuntimeInfo : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Host.RuntimeInfo);
      public RuntimeInfo(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new RuntimeInfo PropertyPath { get { return new RuntimeInfo(MirroredType, ""); } }
      public VirtualInfrastructure.PropertyPath ConnectionState { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "connectionState", typeof(global::Vmomi.HostSystem.ConnectionState)); } }
   }
   public class HardwareInfo : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Host.HardwareInfo);
      public HardwareInfo(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new HardwareInfo PropertyPath { get { return new HardwareInfo(MirroredType, ""); } }
   }
   public class NetworkSystem : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Host.NetworkSystem);
      public NetworkSystem(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new NetworkSystem PropertyPath { get { return new NetworkSystem(MirroredType, ""); } }
      public VirtualInfrastructure.PropertyPath NetworkInfo { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "networkInfo", typeof(global::Vmomi.Host.NetworkInfo)); } }
   }
   public class StorageSystem : VmomiSupport.PropertyContainer
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Host.StorageSystem);
      public StorageSystem(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new StorageSystem PropertyPath { get { return new StorageSystem(MirroredType, ""); } }
      public global::VmomiSupport.MetaTypes.Vmomi.Host.FileSystemVolumeInfo FileSystemVolumeInfo { get { return new global::VmomiSupport.MetaTypes.Vmomi.Host.FileSystemVolumeInfo(_Provider, _Path + _Resolver + "fileSystemVolumeInfo"); } }
   }
   public class FileSystemVolumeInfo : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Host.FileSystemVolumeInfo);
      public FileSystemVolumeInfo(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new FileSystemVolumeInfo PropertyPath { get { return new FileSystemVolumeInfo(MirroredType, ""); } }
      public VirtualInfrastructure.PropertyPath MountInfo { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "mountInfo", typeof(global::Vmomi.Host.FileSystemMountInfoArray)); } }
   }
   /// <summary>A host's managers (here its storage system).</summary>
   public class ConfigManager : VmomiSupport.PropertyContainer
   {
      public ConfigManager(System.Type pt, string pp) : base(pt, pp) { }
      public VirtualInfrastructure.PropertyPath StorageSystem { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "storageSystem", typeof(global::Vmomi.Host.StorageSystem)); } }
   }
   public class ConnectSpec : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Host.ConnectSpec);
      public ConnectSpec(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new ConnectSpec PropertyPath { get { return new ConnectSpec(MirroredType, ""); } }
   }
   public class ConfigInfo : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Host.ConfigInfo);
      public ConfigInfo(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new ConfigInfo PropertyPath { get { return new ConfigInfo(MirroredType, ""); } }
   }
   public class Capability : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Host.Capability);
      public Capability(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new Capability PropertyPath { get { return new Capability(MirroredType, ""); } }
   }
}

namespace VmomiSupport.MetaTypes.Vmomi.Vm
{
   public class Summary : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Vm.Summary);
      public Summary(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new Summary PropertyPath { get { return new Summary(MirroredType, ""); } }
      public global::VmomiSupport.MetaTypes.Vmomi.Vm.RuntimeInfo Runtime { get { return new global::VmomiSupport.MetaTypes.Vmomi.Vm.RuntimeInfo(_Provider, _Path + _Resolver + "runtime"); } }
      public global::VmomiSupport.MetaTypes.Vmomi.Vm.Summary.GuestSummary Guest { get { return new global::VmomiSupport.MetaTypes.Vmomi.Vm.Summary.GuestSummary(_Provider, _Path + _Resolver + "guest"); } }
      public class GuestSummary : VmomiSupport.MetaTypes.Vmomi.DynamicData
      {
         private static System.Type MirroredType = typeof(global::Vmomi.Vm.Summary.GuestSummary);
         public GuestSummary(System.Type pt, string pp) : base(pt, pp) { }
         protected override System.Type GetMyType() { return MirroredType; }
         public static new GuestSummary PropertyPath { get { return new GuestSummary(MirroredType, ""); } }
         public VirtualInfrastructure.PropertyPath IpAddress { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "ipAddress", typeof(System.String)); } }
      }
   }
   public class RuntimeInfo : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Vm.RuntimeInfo);
      public RuntimeInfo(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new RuntimeInfo PropertyPath { get { return new RuntimeInfo(MirroredType, ""); } }
      public VirtualInfrastructure.PropertyPath PowerState { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "powerState", typeof(global::Vmomi.VirtualMachine.PowerState)); } }
      public global::VmomiSupport.MetaTypes.Vmomi.HostSystem Host { get { return new global::VmomiSupport.MetaTypes.Vmomi.HostSystem(_Provider, _Path + _Resolver + "host"); } }
   }
   public class ConfigInfo : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Vm.ConfigInfo);
      public ConfigInfo(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new ConfigInfo PropertyPath { get { return new ConfigInfo(MirroredType, ""); } }
      public VirtualInfrastructure.PropertyPath Name { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "name", typeof(System.String)); } }
      public VirtualInfrastructure.PropertyPath ChangeVersion { get { return new VirtualInfrastructure.PropertyPath(_Provider, _Path + _Resolver + "changeVersion", typeof(System.String)); } }
   }
   public class ConfigOption : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Vm.ConfigOption);
      public ConfigOption(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new ConfigOption PropertyPath { get { return new ConfigOption(MirroredType, ""); } }
   }
   public class ConfigTarget : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Vm.ConfigTarget);
      public ConfigTarget(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new ConfigTarget PropertyPath { get { return new ConfigTarget(MirroredType, ""); } }
   }
   public class Capability : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Vm.Capability);
      public Capability(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new Capability PropertyPath { get { return new Capability(MirroredType, ""); } }
   }
}

namespace VmomiSupport.MetaTypes.Vmomi.Vm.Device
{
   public class VirtualDevice : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Vm.Device.VirtualDevice);
      public VirtualDevice(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new VirtualDevice PropertyPath { get { return new VirtualDevice(MirroredType, ""); } }
      public class BackingInfo : VmomiSupport.MetaTypes.Vmomi.DynamicData
      {
         private static System.Type MirroredType = typeof(global::Vmomi.Vm.Device.VirtualDevice.BackingInfo);
         public BackingInfo(System.Type pt, string pp) : base(pt, pp) { }
         protected override System.Type GetMyType() { return MirroredType; }
         public static new BackingInfo PropertyPath { get { return new BackingInfo(MirroredType, ""); } }
      }
      public class FileBackingInfo : BackingInfo
      {
         private static System.Type MirroredType = typeof(global::Vmomi.Vm.Device.VirtualDevice.FileBackingInfo);
         public FileBackingInfo(System.Type pt, string pp) : base(pt, pp) { }
         protected override System.Type GetMyType() { return MirroredType; }
         public static new FileBackingInfo PropertyPath { get { return new FileBackingInfo(MirroredType, ""); } }
      }
      public class DeviceBackingInfo : BackingInfo
      {
         private static System.Type MirroredType = typeof(global::Vmomi.Vm.Device.VirtualDevice.DeviceBackingInfo);
         public DeviceBackingInfo(System.Type pt, string pp) : base(pt, pp) { }
         protected override System.Type GetMyType() { return MirroredType; }
         public static new DeviceBackingInfo PropertyPath { get { return new DeviceBackingInfo(MirroredType, ""); } }
      }
   }
   public class VirtualDeviceOption : VmomiSupport.MetaTypes.Vmomi.DynamicData
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Vm.Device.VirtualDeviceOption);
      public VirtualDeviceOption(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new VirtualDeviceOption PropertyPath { get { return new VirtualDeviceOption(MirroredType, ""); } }
      public class BackingOption : VmomiSupport.MetaTypes.Vmomi.DynamicData
      {
         private static System.Type MirroredType = typeof(global::Vmomi.Vm.Device.VirtualDeviceOption.BackingOption);
         public BackingOption(System.Type pt, string pp) : base(pt, pp) { }
         protected override System.Type GetMyType() { return MirroredType; }
         public static new BackingOption PropertyPath { get { return new BackingOption(MirroredType, ""); } }
      }
      public class FileBackingOption : BackingOption
      {
         private static System.Type MirroredType = typeof(global::Vmomi.Vm.Device.VirtualDeviceOption.FileBackingOption);
         public FileBackingOption(System.Type pt, string pp) : base(pt, pp) { }
         protected override System.Type GetMyType() { return MirroredType; }
         public static new FileBackingOption PropertyPath { get { return new FileBackingOption(MirroredType, ""); } }
      }
   }
   public class VirtualEthernetCard : VirtualDevice
   {
      private static System.Type MirroredType = typeof(global::Vmomi.Vm.Device.VirtualEthernetCard);
      public VirtualEthernetCard(System.Type pt, string pp) : base(pt, pp) { }
      protected override System.Type GetMyType() { return MirroredType; }
      public static new VirtualEthernetCard PropertyPath { get { return new VirtualEthernetCard(MirroredType, ""); } }
      public class NetworkBackingInfo : VmomiSupport.MetaTypes.Vmomi.Vm.Device.VirtualDevice.DeviceBackingInfo
      {
         private static System.Type MirroredType = typeof(global::Vmomi.Vm.Device.VirtualEthernetCard.NetworkBackingInfo);
         public NetworkBackingInfo(System.Type pt, string pp) : base(pt, pp) { }
         protected override System.Type GetMyType() { return MirroredType; }
         public static new NetworkBackingInfo PropertyPath { get { return new NetworkBackingInfo(MirroredType, ""); } }
      }
   }
}
