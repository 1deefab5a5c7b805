/*
 * Declares the public contracts for inventory, permissions and property polling. InventoryData
 * owns a tree of InventoryTreeNode objects rooted at a RootNode. Host and virtual machine nodes
 * narrow the node's ManagedObject to their concrete types and add typed properties. Changes reach
 * clients through XhmUpdatesHandler callbacks registered per node and property path, or per node
 * type.
 */
namespace torveTia {
   using System;
   using System.Collections.Generic;
   using Vmomi;
   using Vmomi.Fault;
   using static Vmomi.Core.PropertyCollector;
   using VirtualInfrastructure;
   using VirtualInfrastructure.Utils;
   using VmomiSupport;

   #region Delegate Definitions

   /// <summary>
   /// Receives a whole batch of updates in one call rather than one update per call.
   /// </summary>
   public delegate void XhmUpdatesHandler(XhmObjectUpdateArray updates);

   // Object that handles the changes in service configuration.
   //    csList - list of changed services. Each element of this list indicates what actually has changed.
   public delegate void ServiceChangeHandler(List<ChangedService> csList);

   #endregion Delegate Definitions

   #region Inventory Interface Definition

   /// <summary>
   /// One inventory per service. Service links it back to its ServiceDetails, and GetNode and
   /// GetName are the lookups that InvUtils forwards to.
   /// </summary>
   public interface InventoryData {
      ServiceDetails Service { get; }
      RootNode Root { get; }

      /// <summary>
      /// Registers a handler for a property path on every node of the given node type, rather than
      /// on a single node. The unsubscribe call takes the same three arguments, so a handler should
      /// be removed with the exact type, path and delegate it was added with.
      /// </summary>
      void SubscribeListeningNodesPropertyChange(Type nodeType, PropertyPath path, XhmUpdatesHandler handler);
      void UnsubscribeListeningNodesPropertyChange(Type nodeType, PropertyPath path, XhmUpdatesHandler handler);

      string GetName(ManagedObject entity);
      InventoryTreeNode GetNode(ManagedObject entity);
      ManagedObject GetParent(ManagedObject entity);
      ReadOnlyList<VirtualMachineNode> GetVMs();

      void ForceRefresh();
   }

   /// <summary>
   /// A node can reach its owning inventory and its parent, so code can walk the tree in either
   /// direction from any node.
   /// </summary>
   public interface InventoryTreeNode {
      #region Properties
      InventoryData Owner {
         get;
      }
      String Name {
         get;
      }
      ManagedObject ManagedObject {
         get;
      }
      int ChildCount {
         get;
      }
      ReadOnlyList<InventoryTreeNode> ChildNodes {
         get;
      }
      InventoryTreeNode ParentNode {
         get;
      }

      #endregion
      #region Event Handlers

      /// <summary>
      /// Lets listeners learn when this node is removed from the tree.
      /// </summary>
      event NotifyChange NodeRemovalListeners;
      #endregion

      #region Methods

      /// <summary>
      /// The overload with no arguments refreshes without a path list; the other overload takes an
      /// array of property paths.
      /// </summary>
      void RefreshData();
      void RefreshData(PropertyPath[] path);

      // Install XHM-specific (vs. VI API simple standard) data property value listener...
      void SubscribePropertyListener(PropertyPath path, XhmUpdatesHandler handler);

      // Uninstalls the property listener...
      void UnsubscribePropertyListener(PropertyPath path, XhmUpdatesHandler handler);

      #endregion
   }

   /// <summary>
   /// Answers role and privilege questions for entities. AddHandler and RemoveHandler take the same
   /// entity and handler pair.
   /// </summary>
   public interface PermissionsService {
      Vmomi.AuthorizationManager.Role GetRole(int roleId);
      ReadOnlyMap<int, Vmomi.AuthorizationManager.Role> RoleById { get; }

      void AddHandler(ManagedEntity entity, NotifyHandler<ManagedEntity> h);
      bool IsPrivilegeGrantedOnEntity(ManagedEntity entity, PrivilegeId id);
      void RemoveHandler(ManagedEntity entity, NotifyHandler<ManagedEntity> h);

      ServiceDetails XhmService { get; }
   }

   public interface RootNode : InventoryTreeNode {
      /// <summary>
      /// The new modifier hides the base ManagedObject property with a narrower type. Code holding
      /// only an InventoryTreeNode reference sees the base property, not this one.
      /// </summary>
      new Dorsalix.ServiceInstance ManagedObject { get; }
      Vmomi.AboutInfo ProductInfo { get; }
   }

   public interface HostSystemNode : InventoryTreeNode {
      new Dorsalix.HostSystem ManagedObject { get; }
      string HostName { get; }
      Vmomi.AboutInfo ProductInfo { get; }
      Vmomi.HostSystem.ConnectionState ConnectionState { get; }
      Vmomi.Host.Summary Summary { get; }
      Vmomi.Datastore.SummaryArray DatastoreSummary { get; }
      Vmomi.Host.HardwareInfo Hardware { get; }
      Vmomi.Host.NetworkSystem NetworkSystem { get; }
      bool IsVmConnectInstalled { get;}
      Dorsalix.HostSystem.TermServiceState TsState { get;} // Terminal Service State Data
      bool IsOpenConsoleEnabled { get;} // Check if the open console is enabled on the host.
   }

   public interface VirtualMachineNode : InventoryTreeNode {
      new Dorsalix.VirtualMachine ManagedObject { get; }
      Vmomi.VirtualMachine.PowerState PowerState { get; }
      Vmomi.Network.SummaryArray Network { get; }
      Vmomi.Vm.Summary VmSummary { get; }
      Vmomi.Datastore.SummaryArray VmDatastoreSummary { get; }
      bool IsOpenConsoleEnabled { get; }
   }

   #endregion Inventory Interface Definition

   #region Property Poller

   /// <summary>
   /// Enabled and Destroy govern the poller's lifetime. Results arrive through OnPoll, typed by
   /// ResultType.
   /// </summary>
   public interface IPropertyPoller<ResultType> {
      bool Enabled { get; set; }
      void RetrieveData();
      event NotifyHandler<ResultType> OnPoll;
      void Destroy();
   }

   /// <summary>
   /// Filter paths are added and removed in batches through params arrays.
   /// </summary>
   public interface PropertyCollectorPoller : IPropertyPoller<ObjectContentArray> {
      void AddFilterPath(params PropertyPath[] newPropertyPath);
      void RemoveFilterPath(params PropertyPath[] oldPropertyPath);
   }

   #endregion Property Poller
}
