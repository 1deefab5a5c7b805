/*
 * Refreshes inventory tree nodes when the change-version property of a host, a folder or a virtual
 * machine's configuration is modified, as reported by the inventory observer. On activation to
 * Active the whole inventory is refreshed once. Each matching change picks a tree node and starts
 * an asynchronous refresh of it.
 */
using VirtualInfrastructure;
using Vmomi;
using Vmomi.Core;
using Dorsalix;
using VmomiSupport;
using MetaTypes = VmomiSupport.MetaTypes;
using Se = Vmomi.Core.PropertyCollector;

namespace torveTia.Refresh
{
	/// <summary>
	/// Auto refreshes tree nodes when the corresponding tree nodes have a change in their ChangeVersion property.
	/// </summary>
	class ChangeVersionRefresher
		{
			private readonly ServiceDetailsImpl _service;
			public ChangeVersionRefresher(ServiceDetailsImpl xhmService) {
				this._service = xhmService;
				this._service.InventoryObserver.AddUpdateHandler(this.OnVersionChange,
					MetaTypes.Dorsalix.HostSystem.PropertyPath.ChangeVersion,
					MetaTypes.Dorsalix.Folder.PropertyPath.ChangeVersion,
					MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Config.ChangeVersion
				);
				// register for activation events 
				this._service.ActivationManager.RegisterService(this.OnActivationEvent);
			}

			void OnActivationEvent(ActivationState oldState, ActivationState newState) {
				// start update checks at activation
				if (newState == ActivationState.Active) {
					this._service.Inventory.ForceRefresh();
				}
			}

			private void OnVersionChange(Se.FilterUpdateArray updates) {
				foreach (Se.FilterUpdate filterUpdate in updates) {
					foreach (Se.ObjectUpdate objectUpdate in filterUpdate.ObjectSet) {
						// Only modify updates are handled; enter and leave updates are ignored.
						if (objectUpdate.Kind_ == Se.ObjectUpdate.Kind.modify) {
							foreach (Se.Change p in objectUpdate.ChangeSet) {
								// HostSystem change version - check that there's a node with the returned MoRef as its key
								InventoryTreeNode nodeToUpdate;
								if (p.Name == MetaTypes.Dorsalix.HostSystem.PropertyPath.ChangeVersion) {
									nodeToUpdate = this._service.Inventory.GetNode((ManagedEntity)objectUpdate.Obj);
								} else if (p.Name == MetaTypes.Dorsalix.Folder.PropertyPath.ChangeVersion 
										&& objectUpdate.Obj == this._service.HostFolder) {
									// A folder change counts only for the service's host folder,
									// which maps to the tree root; other folders fall through to
									// null.
									nodeToUpdate = this._service.Inventory.Root;
								} else if (p.Name == MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Config.ChangeVersion) {
									nodeToUpdate = this._service.Inventory.GetNode((ManagedEntity)objectUpdate.Obj);
								} else {
									nodeToUpdate = null;
								}

								// When no node matched, no refresh happens for this change.
								if (nodeToUpdate != null) {
									// A failed refresh is traced and the loop carries on, so one
									// node's failure does not stop the other changes in the batch.
									try {
										((InventoryNodeBase)nodeToUpdate).AsyncRefresh(null);
									} catch (System.Exception x) {
										Logger.Log.Trace("Failed AsyncRefresh after ChangeVersion for node " + nodeToUpdate.Name, x);
									}
								}
							}
						}
					}
				}
			}
		}
}
