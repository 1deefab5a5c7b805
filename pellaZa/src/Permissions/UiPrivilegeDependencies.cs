/*
 * Maps a privilege id string to the privileges the UI suggests granting with it. The table is a
 * static Hashtable keyed by the ids' string values and filled on the first GetDependencies call.
 * Ids without an entry yield null, which RolePrivilegeControl treats as having no dependencies.
 */
using System;
using System.Collections;

using VmomiSupport;

namespace pellaZa.Permissions {
	public class UiPrivilegeDependencies {
		private static Hashtable mDependencies = new Hashtable();

		private static void InitializeDeps() {
			// The non-empty table serves as the already-filled flag, so the entries are added at
			// most once.
			if (mDependencies.Count == 0) {
				mDependencies[PrivilegeIds.Datastore.DeleteFile.Value] = new PrivilegeId[] {
					PrivilegeIds.Datastore.Browse,
				};

				mDependencies[PrivilegeIds.VirtualMachine.Inventory.Create.Value] = new PrivilegeId[] {
					PrivilegeIds.Datastore.AllocateSpace,
					PrivilegeIds.Network.Assign,
					PrivilegeIds.Resource.AssignVMToPool,
					PrivilegeIds.VirtualMachine.Config.AddNewDisk,
					PrivilegeIds.VirtualMachine.Config.AddRemoveDevice,
				};

				mDependencies[PrivilegeIds.Authorization.ReassignRolePermissions.Value] = new PrivilegeId[] {
					PrivilegeIds.Authorization.ModifyRoles,
				};

				mDependencies[PrivilegeIds.VirtualMachine.Config.AdvancedConfig.Value] = new PrivilegeId[] {
					PrivilegeIds.VirtualMachine.Config.Settings,
				};

				mDependencies[PrivilegeIds.VirtualMachine.Config.RemoveDisk.Value] = new PrivilegeId[] {
					PrivilegeIds.VirtualMachine.Config.Settings,
					PrivilegeIds.VirtualMachine.Config.Resource,
				};

				mDependencies[PrivilegeIds.Datastore.Delete.Value] = new PrivilegeId[] {
					PrivilegeIds.Host.Config.Storage,
				};
			}
		}

		public static PrivilegeId[] GetDependencies(string privId) {
			InitializeDeps();
			Object obj = mDependencies[privId];
			// The Hashtable indexer yields null for an unknown key, so the cast returns null
			// instead of throwing.
			return (PrivilegeId[])obj;
		}
		
		public static PrivilegeId[] GetDependencies(PrivilegeId privId) {
			return GetDependencies(privId.Value);
		}
	}
}
