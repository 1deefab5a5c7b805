// Stand-in for the host client's session layer (VmomiSupport): what a service knows about its server beyond
// single calls: the labels of privileges and tasks, localized messages, and the inventory's root and topology.
using System;
using System.Collections.Generic;
using VirtualInfrastructure;

namespace VmomiSupport
{
   /// <summary>
   /// The labels the management server gives its privileges, privilege groups and tasks, read once from its
   /// authorization and task managers' descriptions. An id the server does not describe is shown by itself
   /// (a privilege by the last part of its id).
   /// </summary>
   public partial class VimDescriptions
   {
      private readonly VcService _service;
      private Dictionary<string, Vmomi.ElementDescription> _privileges;
      private Dictionary<string, Vmomi.ElementDescription> _tasks;

      internal VimDescriptions(VcService service)
      {
         _service = service;
      }

      public string GetPrivLabel(string privId)
      {
         Vmomi.ElementDescription d = Privilege(privId);
         return d != null ? d.Label : privId.Substring(privId.LastIndexOf('.') + 1);
      }

      public string GetPrivSummary(string privId)
      {
         Vmomi.ElementDescription d = Privilege(privId);
         return d != null ? d.Summary : "";
      }

      /// <summary>The label of a task by its description id (e.g. "VirtualMachine.powerOn").</summary>
      public string GetTaskMetaDataLabel(string descriptionId)
      {
         if (_tasks == null)
         {
            Vmomi.TaskManager manager = _service.ServiceInstanceContent.TaskManager;
            Vmomi.TaskDescription desc = manager == null ? null :
               (Vmomi.TaskDescription)manager.InvokePropertyGet(new PropertyPath(typeof(Vmomi.TaskManager), "description", typeof(Vmomi.TaskDescription)));
            _tasks = ByKey(desc == null ? null : desc.MethodInfo);
         }
         Vmomi.ElementDescription d;
         return descriptionId != null && _tasks.TryGetValue(descriptionId, out d) ? d.Label : descriptionId;
      }

      private Vmomi.ElementDescription Privilege(string privId)
      {
         if (_privileges == null)
         {
            Vmomi.AuthorizationManager manager = _service.ServiceInstanceContent.AuthorizationManager;
            Vmomi.AuthorizationDescription desc = manager == null ? null : manager.GetDescription();
            _privileges = ByKey(desc == null ? null : desc.Privilege);
            foreach (KeyValuePair<string, Vmomi.ElementDescription> group in ByKey(desc == null ? null : desc.PrivilegeGroup))
            {
               _privileges[group.Key] = group.Value;
            }
         }
         Vmomi.ElementDescription d;
         return privId != null && _privileges.TryGetValue(privId, out d) ? d : null;
      }

      private static Dictionary<string, Vmomi.ElementDescription> ByKey(Vmomi.ElementDescriptionArray items)
      {
         Dictionary<string, Vmomi.ElementDescription> map = new Dictionary<string, Vmomi.ElementDescription>();
         if (items != null)
         {
            foreach (Vmomi.ElementDescription d in items)
            {
               map[d.Key] = d;
            }
         }
         return map;
      }
   }

   /// <summary>The server's message catalogs. They are not here, so a key stands for its own message.</summary>
   public class CatalogManager
   {
      public string LocalizedMessageFor(string key, object[] args)
      {
         return key;
      }
   }

   /// <summary>A service's inventory: the root folder of its server, and each entity's parent and name.</summary>
   public class ServiceInventory
   {
      private readonly Service _service;

      internal ServiceInventory(Service service)
      {
         _service = service;
         Topology = new InventoryTopology();
      }

      public Vmomi.Folder RootFolder
      {
         get { return _service.ServiceInstanceContent == null ? null : _service.ServiceInstanceContent.RootFolder; }
      }

      public InventoryTopology Topology { get; private set; }
   }

   /// <summary>Who is whose parent in the inventory, and the entities' names, as the server reports them.</summary>
   public class InventoryTopology
   {
      public Vmomi.ManagedEntity ParentOf(Vmomi.ManagedEntity entity)
      {
         return entity.GetParent();
      }

      public string NameOf(Vmomi.ManagedEntity entity)
      {
         return entity.GetName();
      }
   }
}
