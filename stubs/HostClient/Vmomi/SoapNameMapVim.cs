// Stand-in for the host API's SOAP name map (Vmomi): the wire names of the host API's types and of the operations
// the stand-ins call, in the form of torveTia's VISoap/Support name maps.
using System;
using System.Reflection;
using VirtualInfrastructure.Soap.Interfaces;

namespace Vmomi
{
   public class SoapNameMapVim : ISoapMappingInitializer
   {
      public Assembly VmodlAssembly { get { return GetType().Assembly; } }

      public void FillNameMap(ISoapNameMap map)
      {
         // Only the types listed here get a wire name in this stub, whereas the host API defines
         // many more managed object and data types; a type that is left out has no entry in the
         // map.
         map.AddTypeMap(typeof(ManagedEntity), "ManagedEntity");
         map.AddTypeMap(typeof(Folder), "Folder");
         map.AddTypeMap(typeof(Datacenter), "Datacenter");
         map.AddTypeMap(typeof(ComputeResource), "ComputeResource");
         map.AddTypeMap(typeof(ClusterComputeResource), "ClusterComputeResource");
         map.AddTypeMap(typeof(ResourcePool), "ResourcePool");
         map.AddTypeMap(typeof(HostSystem), "HostSystem");
         map.AddTypeMap(typeof(VirtualMachine), "VirtualMachine");
         map.AddTypeMap(typeof(Datastore), "Datastore");
         map.AddTypeMap(typeof(Network), "Network");
         map.AddTypeMap(typeof(Task), "Task");
         map.AddTypeMap(typeof(ServiceInstance), "ServiceInstance");
         map.AddTypeMap(typeof(SessionManager), "SessionManager");
         map.AddTypeMap(typeof(ExtensionManager), "ExtensionManager");
         map.AddTypeMap(typeof(AuthorizationManager), "AuthorizationManager");
         map.AddTypeMap(typeof(UserDirectory), "UserDirectory");
         map.AddTypeMap(typeof(TaskManager), "TaskManager");
         map.AddTypeMap(typeof(Event.EventManager), "EventManager");
         map.AddTypeMap(typeof(HistoryCollector), "HistoryCollector");
         map.AddTypeMap(typeof(TaskHistoryCollector), "TaskHistoryCollector");
         map.AddTypeMap(typeof(Event.EventHistoryCollector), "EventHistoryCollector");
         map.AddTypeMap(typeof(EnvironmentBrowser), "EnvironmentBrowser");
         map.AddTypeMap(typeof(CustomFieldsManager), "CustomFieldsManager");
         map.AddTypeMap(typeof(ProxyService), "ProxyService");
         map.AddTypeMap(typeof(Host.NetworkSystem), "HostNetworkSystem");
         map.AddTypeMap(typeof(Host.StorageSystem), "HostStorageSystem");
         map.AddTypeMap(typeof(Host.DatastoreBrowser), "HostDatastoreBrowser");
         map.AddTypeMap(typeof(ServiceDirectory), "ServiceDirectory");
         map.AddTypeMap(typeof(Host.VirtualNic), "HostVirtualNic");
         map.AddTypeMap(typeof(Host.IpConfig), "HostIpConfig");
         map.AddTypeMap(typeof(CustomFieldsManager.FieldDef), "CustomFieldDef");
         map.AddTypeMap(typeof(CustomFieldsManager.StringValue), "CustomFieldStringValue");
         map.AddTypeMap(typeof(Core.PropertyCollector), "PropertyCollector");
         map.AddTypeMap(typeof(Core.PropertyCollector.PropertyFilter), "PropertyFilter");
      }

      public void FillMethodMap(ISoapMethodMap map)
      {
         // Likewise only these operations are mapped; every other operation of the host API, such
         // as the power operations of a virtual machine, gets no wire name here.
         map.AddMethod("ManagedEntity.Destroy", "Destroy_Task");
         map.AddMethod("ManagedEntity.Rename", "Rename_Task");
         map.AddMethod("ServiceInstance.RetrieveContent", "RetrieveServiceContent");
         map.AddMethod("ServiceInstance.RetrieveInternalContent", "RetrieveInternalContent");
         map.AddMethod("SessionManager.SessionIsActive", "SessionIsActive");
         map.AddMethod("ExtensionManager.FindExtension", "FindExtension");
         map.AddMethod("ProxyService.GetHttpPort", "GetHttpPort");
         map.AddMethod("AuthorizationManager.RemoveRole", "RemoveRole");
         map.AddMethod("AuthorizationManager.RetrieveEntityPermissions", "RetrieveEntityPermissions");
         map.AddMethod("AuthorizationManager.SetEntityPermissions", "SetEntityPermissions");
         map.AddMethod("AuthorizationManager.RemoveEntityPermission", "RemoveEntityPermission");
         map.AddMethod("UserDirectory.RetrieveUserGroups", "RetrieveUserGroups");
         map.AddMethod("ServiceDirectory.QueryServiceEndpointList", "QueryServiceEndpointList");
         map.AddMethod("TaskManager.CreateCollector", "CreateCollectorForTasks");
         map.AddMethod("EventManager.CreateCollector", "CreateCollectorForEvents");
         map.AddMethod("HistoryCollector.SetLatestPageSize", "SetCollectorPageSize");
         map.AddMethod("HistoryCollector.Remove", "DestroyCollector");
         map.AddMethod("EventHistoryCollector.ReadNext", "ReadNextEvents");
         map.AddMethod("PropertyCollector.RetrieveContents", "RetrieveContents");
         map.AddMethod("PropertyCollector.CreateFilter", "CreateFilter");
         map.AddMethod("PropertyCollector.WaitForUpdates", "WaitForUpdates");
         map.AddMethod("PropertyFilter.DestroyPropertyFilter", "DestroyPropertyFilter");
      }
   }
}
