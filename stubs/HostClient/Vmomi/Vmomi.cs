// Stand-in for the host API's data types and managed objects (Vmomi): the entities, the service content and
// its managers. Property reads and calls go to the service (see VmomiSupport.ServerEndpoints).
using System;
using VirtualInfrastructure;
using Meta = VmomiSupport.MetaTypes.Vmomi;

namespace Vmomi
{
   /// <summary>Base of the API's data objects.</summary>
   [Serializable]
   public class DynamicData : DataObject
   {
   }

   [Serializable]
   public class DynamicProperty : DynamicData
   {
      public static DynamicProperty NewInstance() { return (DynamicProperty)DataObject.New(typeof(DynamicProperty)); }
      public PropertyPath Name { get; set; }
      public object Val { get; set; }
   }

   /// <summary>A text with its label, e.g. a device's name and one-line summary.</summary>
   [Serializable]
   public class Description : DynamicData
   {
      public static Description NewInstance() { return (Description)DataObject.New(typeof(Description)); }
      public string Label { get; set; }
      public string Summary { get; set; }
   }

   /// <summary>A described item (a privilege, a task's method) by its key.</summary>
   [Serializable]
   public class ElementDescription : Description
   {
      public static new ElementDescription NewInstance() { return (ElementDescription)DataObject.New(typeof(ElementDescription)); }
      public string Key { get; set; }
   }

   [Serializable]
   public class ElementDescriptionArray : ArrayObject
   {
      public ElementDescriptionArray() { }
      public ElementDescriptionArray(ElementDescription[] c) : base(c) { }
      public static implicit operator ElementDescriptionArray(ElementDescription[] rhs) { return new ElementDescriptionArray(rhs); }
      public new ElementDescription this[int index] { get { return (ElementDescription)GetElement(index); } }
      public void Append(ElementDescription item) { base.Append(item); }
   }

   /// <summary>The labels of the server's privileges and privilege groups.</summary>
   [Serializable]
   public class AuthorizationDescription : DynamicData
   {
      public static AuthorizationDescription NewInstance() { return (AuthorizationDescription)DataObject.New(typeof(AuthorizationDescription)); }
      public ElementDescriptionArray Privilege { get; set; }
      public ElementDescriptionArray PrivilegeGroup { get; set; }
   }

   /// <summary>The labels of the server's tasks, by description id.</summary>
   [Serializable]
   public class TaskDescription : DynamicData
   {
      public static TaskDescription NewInstance() { return (TaskDescription)DataObject.New(typeof(TaskDescription)); }
      public ElementDescriptionArray MethodInfo { get; set; }
   }

   /// <summary>How much of a resource (e.g. CPU in MHz) an entity is guaranteed, may use, and its share.</summary>
   [Serializable]
   public class ResourceAllocationInfo : DynamicData
   {
      /// <summary>
      /// This stub has only the reservation, the limit and the shares. The vSphere API's
      /// ResourceAllocationInfo also has an expandableReservation flag, which lets a resource
      /// pool's reservation grow by borrowing from its parent.
      /// </summary>
      public static ResourceAllocationInfo NewInstance() { return (ResourceAllocationInfo)DataObject.New(typeof(ResourceAllocationInfo)); }
      public long? Reservation { get; set; }
      public long? Limit { get; set; }
      public SharesInfo Shares { get; set; }
   }

   [Serializable]
   public class SharesInfo : DynamicData
   {
      public static SharesInfo NewInstance() { return (SharesInfo)DataObject.New(typeof(SharesInfo)); }
      /// <summary>
      /// In this stub SharesInfo holds only the share count. The vSphere API's SharesInfo also
      /// carries a level (low, normal, high or custom), and the server sets the count itself unless
      /// that level is custom.
      /// </summary>
      public int Shares { get; set; }
   }

   [Serializable]
   public class DynamicPropertyArray : ArrayObject
   {
      public DynamicPropertyArray() { }
      public DynamicPropertyArray(int capacity) : base(capacity) { }
      public DynamicPropertyArray(DynamicProperty[] c) : base(c) { }
      public static implicit operator DynamicPropertyArray(DynamicProperty[] rhs) { return new DynamicPropertyArray(rhs); }
      public new DynamicProperty this[int index] { get { return (DynamicProperty)GetElement(index); } }
      public void Append(DynamicProperty item) { base.Append(item); }
   }

   /// <summary>An object of the inventory: has a name and a parent, can be renamed and destroyed.</summary>
   [Serializable]
   public class ManagedEntity : ManagedObject
   {
      protected internal ManagedEntity() { }

      public string GetName() { return (string)InvokePropertyGet(Meta.ManagedEntity.PropertyPath.Name); }

      public ManagedEntity GetParent() { return (ManagedEntity)InvokePropertyGet(Meta.ManagedEntity.PropertyPath.Parent); }

      /// <summary>The ids of the roles the session's user has on the entity.</summary>
      public IntArray GetEffectiveRole() { return (IntArray)InvokePropertyGet(Meta.ManagedEntity.PropertyPath.EffectiveRole); }

      public Task Destroy() { return (Task)InvokeMethod(Meta.ManagedEntity.Destroy, new object[0]); }

      public MethodInvocation Destroy(MethodInvocationReturnHandler h) { return InvokeMethod(h, Meta.ManagedEntity.Destroy, new object[0]); }

      public Task Rename(string newName) { return (Task)InvokeMethod(Meta.ManagedEntity.Rename, new object[] { newName }); }

      public MethodInvocation Rename(string newName, MethodInvocationReturnHandler h) { return InvokeMethod(h, Meta.ManagedEntity.Rename, new object[] { newName }); }
   }

   [Serializable]
   public class ManagedEntityArray : ArrayObject
   {
      public ManagedEntityArray() { }
      public ManagedEntityArray(int capacity) : base(capacity) { }
      public ManagedEntityArray(ManagedEntity[] c) : base(c) { }
      public static implicit operator ManagedEntityArray(ManagedEntity[] rhs) { return new ManagedEntityArray(rhs); }
      public new ManagedEntity this[int index] { get { return (ManagedEntity)GetElement(index); } }
      public void Append(ManagedEntity item) { base.Append(item); }
   }

   [Serializable]
   public class Folder : ManagedEntity
   {
      protected internal Folder() { }
      public ManagedEntityArray GetChildEntity() { return (ManagedEntityArray)InvokePropertyGet(Meta.Folder.PropertyPath.ChildEntity); }
   }

   [Serializable]
   public class Datacenter : ManagedEntity
   {
      protected internal Datacenter() { }
   }

   [Serializable]
   public class ComputeResource : ManagedEntity
   {
      protected internal ComputeResource() { }
   }

   [Serializable]
   public class ClusterComputeResource : ComputeResource
   {
      protected internal ClusterComputeResource() { }
   }

   [Serializable]
   public class ResourcePool : ManagedEntity
   {
      protected internal ResourcePool() { }
   }

   [Serializable]
   public class HostSystem : ManagedEntity
   {
      public enum ConnectionState { connected, notResponding, disconnected }

      protected internal HostSystem() { }
   }

   [Serializable]
   public class VirtualMachine : ManagedEntity
   {
      public enum PowerState { poweredOff, poweredOn, suspended }

      public enum FaultToleranceState { notConfigured, disabled, enabled, needSecondary, starting, running }

      protected internal VirtualMachine() { }
   }

   [Serializable]
   public class Datastore : ManagedEntity
   {
      protected internal Datastore() { }

      [Serializable]
      public class Summary : DynamicData
      {
         public static Summary NewInstance() { return (Summary)DataObject.New(typeof(Summary)); }
         public Datastore Datastore { get; set; }
         public string Name { get; set; }
         public string Url { get; set; }
         public long Capacity { get; set; }
         public long FreeSpace { get; set; }
         public string Type { get; set; }
         public bool Accessible { get; set; }
         public long? Uncommitted { get; set; }
         public bool? MultipleHostAccess { get; set; }
      }

      [Serializable]
      public class Capability : DynamicData
      {
         public static Capability NewInstance() { return (Capability)DataObject.New(typeof(Capability)); }
         public bool PerFileThinProvisioningSupported { get; set; }
      }

      /// <summary>A host that mounts the datastore, and how.</summary>
      [Serializable]
      public class HostMount : DynamicData
      {
         public static HostMount NewInstance() { return (HostMount)DataObject.New(typeof(HostMount)); }
         public HostSystem Key { get; set; }
         public Host.MountInfo MountInfo { get; set; }
      }

      [Serializable]
      public class SummaryArray : ArrayObject
      {
         public SummaryArray() { }
         public SummaryArray(Summary[] c) : base(c) { }
         public static implicit operator SummaryArray(Summary[] rhs) { return new SummaryArray(rhs); }
         public new Summary this[int index] { get { return (Summary)GetElement(index); } }
         public void Append(Summary item) { base.Append(item); }
      }
   }

   [Serializable]
   public class Network : ManagedEntity
   {
      protected internal Network() { }

      [Serializable]
      public class Summary : DynamicData
      {
         public static Summary NewInstance() { return (Summary)DataObject.New(typeof(Summary)); }
         public Network Network { get; set; }
         public string Name { get; set; }
         public bool Accessible { get; set; }
         public string IpPoolName { get; set; }
      }

      [Serializable]
      public class SummaryArray : ArrayObject
      {
         public SummaryArray() { }
         public SummaryArray(Summary[] c) : base(c) { }
         public static implicit operator SummaryArray(Summary[] rhs) { return new SummaryArray(rhs); }
         public new Summary this[int index] { get { return (Summary)GetElement(index); } }
         public void Append(Summary item) { base.Append(item); }
      }
   }

   /// <summary>A server-side operation under way.</summary>
   [Serializable]
   public class Task : ManagedObject
   {
      protected internal Task() { }

      public TaskInfo GetInfo() { return (TaskInfo)InvokePropertyGet(new PropertyPath(typeof(Task), "info", typeof(TaskInfo))); }
   }

   [Serializable]
   public class TaskInfo : DynamicData
   {
      public enum State { queued, running, success, error }

      public static TaskInfo NewInstance() { return (TaskInfo)DataObject.New(typeof(TaskInfo)); }
      public string Key { get; set; }
      public Task Task { get; set; }
      public string DescriptionId { get; set; }
      public ManagedEntity Entity { get; set; }
      public string EntityName { get; set; }
      [FilteredAs("state")]
      public State State_ { get; set; }
      public object Result { get; set; }
      public MethodFault Error { get; set; }
      public int Progress { get; set; }
      public TaskReason Reason { get; set; }
      public DateTime QueueTime { get; set; }
      public DateTime? StartTime { get; set; }
      public DateTime? CompleteTime { get; set; }
      /// <summary>The chain of the events the task posted (Event.ChainId).</summary>
      public int EventChainId { get; set; }

      [Serializable]
      public class StateArray : ArrayObject
      {
         public StateArray() { }
         public StateArray(State[] c) : base(c) { }
         public new State this[int index] { get { return (State)GetElement(index); } }
         public void Append(State item) { base.Append(item); }
      }
   }

   [Serializable]
   public class AboutInfo : DynamicData
   {
      public static AboutInfo NewInstance() { return (AboutInfo)DataObject.New(typeof(AboutInfo)); }
      public string Name { get; set; }
      public string FullName { get; set; }
      public string Vendor { get; set; }
      public string Version { get; set; }
      public string Build { get; set; }
      public string OsType { get; set; }
      public string ProductLineId { get; set; }
      public string ApiType { get; set; }
      public string ApiVersion { get; set; }
      public string InstanceUuid { get; set; }
   }

   /// <summary>The root object of the host client's management server.</summary>
   [Serializable]
   public class ServiceInstance : ManagedObject
   {
      protected internal ServiceInstance() { }

      public ServiceInstanceContent RetrieveContent()
      {
         return (ServiceInstanceContent)InvokeMethod(Meta.ServiceInstance.RetrieveContent, new object[0]);
      }

      public InternalServiceInstanceContent RetrieveInternalContent()
      {
         return (InternalServiceInstanceContent)InvokeMethod(Meta.ServiceInstance.RetrieveInternalContent, new object[0]);
      }
   }

   [Serializable]
   public class ServiceInstanceContent : DynamicData
   {
      public static ServiceInstanceContent NewInstance() { return (ServiceInstanceContent)DataObject.New(typeof(ServiceInstanceContent)); }
      public AboutInfo About { get; set; }
      public Folder RootFolder { get; set; }
      public Core.PropertyCollector PropertyCollector { get; set; }
      public SessionManager SessionManager { get; set; }
      public ExtensionManager ExtensionManager { get; set; }
      public AuthorizationManager AuthorizationManager { get; set; }
      public UserDirectory UserDirectory { get; set; }
      public TaskManager TaskManager { get; set; }
      public Event.EventManager EventManager { get; set; }
      public CustomFieldsManager CustomFieldsManager { get; set; }
   }

   [Serializable]
   public class InternalServiceInstanceContent : DynamicData
   {
      public static InternalServiceInstanceContent NewInstance() { return (InternalServiceInstanceContent)DataObject.New(typeof(InternalServiceInstanceContent)); }
      public ProxyService ProxyService { get; set; }
      public ServiceDirectory ServiceDirectory { get; set; }
   }

   /// <summary>The endpoints the management server's services are reached at.</summary>
   [Serializable]
   public class ServiceDirectory : ManagedObject
   {
      public enum ServiceProtocol { HTTP, HTTPS }

      protected internal ServiceDirectory() { }

      public ServiceEndpointArray QueryServiceEndpointList()
      {
         return (ServiceEndpointArray)InvokeMethod(Meta.ServiceDirectory.QueryServiceEndpointList, new object[0]);
      }

      [Serializable]
      public class ServiceEndpoint : DynamicData
      {
         public static ServiceEndpoint NewInstance() { return (ServiceEndpoint)DataObject.New(typeof(ServiceEndpoint)); }
         /// <summary>The protocol as the server spells it (see TypeOps.ServerGivenEnumName).</summary>
         public string Protocol { get; set; }
         public string SslThumbprint { get; set; }
      }

      [Serializable]
      public class ServiceEndpointArray : ArrayObject
      {
         public ServiceEndpointArray() { }
         public ServiceEndpointArray(ServiceEndpoint[] c) : base(c) { }
         public static implicit operator ServiceEndpointArray(ServiceEndpoint[] rhs) { return new ServiceEndpointArray(rhs); }
         public new ServiceEndpoint this[int index] { get { return (ServiceEndpoint)GetElement(index); } }
         public void Append(ServiceEndpoint item) { base.Append(item); }
      }
   }

   /// <summary>The management server's HTTP proxy to the servers behind it.</summary>
   [Serializable]
   public class ProxyService : ManagedObject
   {
      protected internal ProxyService() { }

      public int GetHttpPort() { return (int)InvokeMethod(Meta.ProxyService.GetHttpPort, new object[0]); }
   }

   [Serializable]
   public class UserSession : DynamicData
   {
      public static UserSession NewInstance() { return (UserSession)DataObject.New(typeof(UserSession)); }
      public string Key { get; set; }
      public string UserName { get; set; }
      public string FullName { get; set; }
      public DateTime LoginTime { get; set; }
      public string Locale { get; set; }
   }

   [Serializable]
   public class SessionManager : ManagedObject
   {
      protected internal SessionManager() { }

      public UserSession GetCurrentSession()
      {
         return (UserSession)InvokePropertyGet(Meta.SessionManager.PropertyPath.CurrentSession);
      }

      public bool SessionIsActive(string sessionID, string userName)
      {
         return (bool)InvokeMethod(Meta.SessionManager.SessionIsActive, new object[] { sessionID, userName });
      }
   }

   /// <summary>An extension registered with the management server, with the URLs of its servers.</summary>
   [Serializable]
   public class Extension : DynamicData
   {
      public static Extension NewInstance() { return (Extension)DataObject.New(typeof(Extension)); }
      public string Key { get; set; }
      public string Version { get; set; }
      public ServerInfoArray Server { get; set; }

      [Serializable]
      public class ServerInfo : DynamicData
      {
         public static ServerInfo NewInstance() { return (ServerInfo)DataObject.New(typeof(ServerInfo)); }
         public string Url { get; set; }
         public string Type { get; set; }
         public string Company { get; set; }
      }

      [Serializable]
      public class ServerInfoArray : ArrayObject
      {
         public ServerInfoArray() { }
         public ServerInfoArray(ServerInfo[] c) : base(c) { }
         public static implicit operator ServerInfoArray(ServerInfo[] rhs) { return new ServerInfoArray(rhs); }
         public new ServerInfo this[int index] { get { return (ServerInfo)GetElement(index); } }
         public void Append(ServerInfo item) { base.Append(item); }
      }
   }

   [Serializable]
   public class ExtensionManager : ManagedObject
   {
      protected internal ExtensionManager() { }

      /// <summary>The extension registered under the key, or null.</summary>
      public Extension FindExtension(string extensionKey)
      {
         return (Extension)InvokeMethod(Meta.ExtensionManager.FindExtension, new object[] { extensionKey });
      }
   }

   [Serializable]
   public class AuthorizationManager : ManagedObject
   {
      protected internal AuthorizationManager() { }

      public RoleArray GetRoleList() { return (RoleArray)InvokePropertyGet(Meta.AuthorizationManager.PropertyPath.RoleList); }

      public void RemoveRole(int roleId, bool failIfUsed)
      {
         InvokeMethod(Meta.AuthorizationManager.RemoveRole, new object[] { roleId, failIfUsed });
      }

      public MethodInvocation RemoveRole(int roleId, bool failIfUsed, MethodInvocationReturnHandler h)
      {
         return InvokeMethod(h, Meta.AuthorizationManager.RemoveRole, new object[] { roleId, failIfUsed });
      }

      public PrivilegeArray GetPrivilegeList() { return (PrivilegeArray)InvokePropertyGet(Meta.AuthorizationManager.PropertyPath.PrivilegeList); }

      public AuthorizationDescription GetDescription() { return (AuthorizationDescription)InvokePropertyGet(Meta.AuthorizationManager.PropertyPath.Description); }

      /// <summary>The permissions set on the entity and, with inherited, those it gets from its parents.</summary>
      public PermissionArray RetrieveEntityPermissions(ManagedEntity entity, bool inherited)
      {
         return (PermissionArray)InvokeMethod(Meta.AuthorizationManager.RetrieveEntityPermissions, new object[] { entity, inherited });
      }

      public MethodInvocation RetrieveEntityPermissions(ManagedEntity entity, bool inherited, MethodInvocationReturnHandler h)
      {
         return InvokeMethod(h, Meta.AuthorizationManager.RetrieveEntityPermissions, new object[] { entity, inherited });
      }

      /// <summary>Sets the permissions on the entity, replacing those of the same principals.</summary>
      public void SetEntityPermissions(ManagedEntity entity, PermissionArray permission)
      {
         InvokeMethod(Meta.AuthorizationManager.SetEntityPermissions, new object[] { entity, permission });
      }

      public MethodInvocation SetEntityPermissions(ManagedEntity entity, PermissionArray permission, MethodInvocationReturnHandler h)
      {
         return InvokeMethod(h, Meta.AuthorizationManager.SetEntityPermissions, new object[] { entity, permission });
      }

      public void RemoveEntityPermission(ManagedEntity entity, string user, bool isGroup)
      {
         InvokeMethod(Meta.AuthorizationManager.RemoveEntityPermission, new object[] { entity, user, isGroup });
      }

      public MethodInvocation RemoveEntityPermission(ManagedEntity entity, string user, bool isGroup, MethodInvocationReturnHandler h)
      {
         return InvokeMethod(h, Meta.AuthorizationManager.RemoveEntityPermission, new object[] { entity, user, isGroup });
      }

      /// <summary>A user or group (Principal) holding a role on an entity, and whether it applies to the entity's children.</summary>
      [Serializable]
      public class Permission : DynamicData
      {
         public static Permission NewInstance() { return (Permission)DataObject.New(typeof(Permission)); }
         public ManagedEntity Entity { get; set; }
         public string Principal { get; set; }
         public bool Group { get; set; }
         public int RoleId { get; set; }
         public bool Propagate { get; set; }
      }

      [Serializable]
      public class PermissionArray : ArrayObject
      {
         public PermissionArray() { }
         public PermissionArray(Permission[] c) : base(c) { }
         public static implicit operator PermissionArray(Permission[] rhs) { return new PermissionArray(rhs); }
         public new Permission this[int index] { get { return (Permission)GetElement(index); } }
         public void Append(Permission item) { base.Append(item); }
      }

      /// <summary>A privilege, e.g. "VirtualMachine.Interact.PowerOn" in the group "VirtualMachine.Interact".</summary>
      [Serializable]
      public class Privilege : DynamicData
      {
         public static Privilege NewInstance() { return (Privilege)DataObject.New(typeof(Privilege)); }
         public string PrivId { get; set; }
         public string PrivGroupName { get; set; }
      }

      [Serializable]
      public class PrivilegeArray : ArrayObject
      {
         public PrivilegeArray() { }
         public PrivilegeArray(Privilege[] c) : base(c) { }
         public static implicit operator PrivilegeArray(Privilege[] rhs) { return new PrivilegeArray(rhs); }
         public new Privilege this[int index] { get { return (Privilege)GetElement(index); } }
         public void Append(Privilege item) { base.Append(item); }
      }

      [Serializable]
      public class Role : DynamicData
      {
         public static Role NewInstance() { return (Role)DataObject.New(typeof(Role)); }
         public int RoleId { get; set; }
         public bool System { get; set; }
         public string Name { get; set; }
         public StringArray Privilege { get; set; }
      }

      [Serializable]
      public class RoleArray : ArrayObject
      {
         public RoleArray() { }
         public RoleArray(Role[] c) : base(c) { }
         public static implicit operator RoleArray(Role[] rhs) { return new RoleArray(rhs); }
         public new Role this[int index] { get { return (Role)GetElement(index); } }
         public void Append(Role item) { base.Append(item); }
      }
   }

   [Serializable]
   public class UserDirectory : ManagedObject
   {
      protected internal UserDirectory() { }

      /// <summary>The users and/or groups of the domain that match searchStr (exactly, with exactMatch).</summary>
      public UserSearchResultArray RetrieveUserGroups(string domain, string searchStr, string belongsToGroup, string belongsToUser,
                                                      bool exactMatch, bool findUsers, bool findGroups)
      {
         return (UserSearchResultArray)InvokeMethod(Meta.UserDirectory.RetrieveUserGroups,
            new object[] { domain, searchStr, belongsToGroup, belongsToUser, exactMatch, findUsers, findGroups });
      }

      public MethodInvocation RetrieveUserGroups(string domain, string searchStr, string belongsToGroup, string belongsToUser,
                                                 bool exactMatch, bool findUsers, bool findGroups, MethodInvocationReturnHandler h)
      {
         return InvokeMethod(h, Meta.UserDirectory.RetrieveUserGroups,
            new object[] { domain, searchStr, belongsToGroup, belongsToUser, exactMatch, findUsers, findGroups });
      }
   }

   [Serializable]
   public class UserSearchResult : DynamicData
   {
      public static UserSearchResult NewInstance() { return (UserSearchResult)DataObject.New(typeof(UserSearchResult)); }
      public string Principal { get; set; }
      public bool Group { get; set; }
   }

   [Serializable]
   public class UserSearchResultArray : ArrayObject
   {
      public UserSearchResultArray() { }
      public UserSearchResultArray(UserSearchResult[] c) : base(c) { }
      public static implicit operator UserSearchResultArray(UserSearchResult[] rhs) { return new UserSearchResultArray(rhs); }
      public new UserSearchResult this[int index] { get { return (UserSearchResult)GetElement(index); } }
      public void Append(UserSearchResult item) { base.Append(item); }
   }

   [Serializable]
   public class TaskManager : ManagedObject
   {
      protected internal TaskManager() { }

      /// <summary>A collector of the server's tasks that match the filter (a TaskHistoryCollector).</summary>
      public MethodInvocation CreateCollector(TaskFilterSpec filter, MethodInvocationReturnHandler h)
      {
         return InvokeMethod(h, Meta.TaskManager.CreateCollector, new object[] { filter });
      }
   }

   [Serializable]
   public class EnvironmentBrowser : ManagedObject
   {
      protected internal EnvironmentBrowser() { }
   }

   [Serializable]
   public class ResourceConfigSpec : DynamicData
   {
      public static ResourceConfigSpec NewInstance() { return (ResourceConfigSpec)DataObject.New(typeof(ResourceConfigSpec)); }
      public ManagedEntity Entity { get; set; }
      public string ChangeVersion { get; set; }
   }

   [Serializable]
   public class CustomFieldsManager : ManagedObject
   {
      protected internal CustomFieldsManager() { }

      [Serializable]
      public class FieldDef : DynamicData
      {
         public static FieldDef NewInstance() { return (FieldDef)DataObject.New(typeof(FieldDef)); }
         public int Key { get; set; }
         public string Name { get; set; }
         public Type Type { get; set; }
         public Type ManagedObjectType { get; set; }
      }

      [Serializable]
      public class Value : DynamicData
      {
         public int Key { get; set; }
      }

      [Serializable]
      public class StringValue : Value
      {
         public static StringValue NewInstance() { return (StringValue)DataObject.New(typeof(StringValue)); }
         public string Value { get; set; }
      }
   }
}
