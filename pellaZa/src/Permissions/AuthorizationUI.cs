/*
 * Drives the permission dialogs for managed entities: adding a chosen set of permissions to one or
 * more entities, removing selected permissions after a confirmation, and editing the role and
 * propagation of a selection. Each path shows a dialog or warning first, and only then starts
 * asynchronous SetEntityPermissions or RemoveEntityPermission calls with AsyncCompletion.Handler
 * as the callback, so the methods return before the server finishes. In AddAclMulti and
 * DeleteAclMulti, and around the final call in EditAcl, exceptions raised while starting these
 * calls are shown in a dialog rather than passed to the caller.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using pellaZa.Common;
using torveTia;
using VpxClientCommon;
using Util = VpxClientCommon.Util;

using VirtualInfrastructure;

namespace pellaZa.Permissions
{
	/// <summary>
	/// Handles AddAcl, DeleteAcl, EditAcl etc.
	/// </summary>
	internal class AuthorizationUI
	{
		/// <summary>
		/// Wraps the single entity in a list so it follows the same path as a multi-entity add.
		/// </summary>
		public static void  AddAcl(Control owner, Vmomi.ManagedEntity entity, VmomiSupport.Service service)
		{
			ArrayList entities = new ArrayList();
			entities.Add(entity);
			AddAclMulti(owner, entities, service);
		}


        public static void AddAclMulti(Control owner,
            ArrayList entities, VmomiSupport.Service service)
        {
            try
            {
                using (FrmAclAdd dlg = new FrmAclAdd(service))
                {
                    // Any result other than OK, such as Cancel, returns here without reading the
                    // dialog or touching any entity.
                    DialogResult result = dlg.ShowDialog(owner);
                    if (result != DialogResult.OK)
                    {
                        return;
                    }

                    Vmomi.AuthorizationManager.PermissionArray permArray;

                    // The hourglass covers reading the assignments and starting every call; it
                    // ends once the calls are issued, not when they complete.
                    using (HourglassCursor hgc = HourglassCursor.Scope())
                    {
                        // get new permissions
                        permArray = dlg.GetPermissionAssignments();

                        // and use async calls so we can add perms to multiple objects at a time
                        foreach (object obj in entities)
                        {
                            // Items in the list that are not a ManagedEntity are skipped silently.
                            Vmomi.ManagedEntity entity = obj as Vmomi.ManagedEntity;
                            if (entity != null)
                            {
                                // The authorization manager is looked up per entity, so entities
                                // from different services each go to their own service; the same
                                // permArray is sent to every entity.
                                Vmomi.AuthorizationManager authorizationManager = XHMService.FromEntity(entity).ExtensionSC.AuthorizationManager;

                                authorizationManager.SetEntityPermissions(entity, permArray, AsyncCompletion.Handler);
                            }
                        }
                    }
                }

            }

            catch (Exception e)
            {
                Util.Dialogs.ShowException(e);
            }
        }

        private static bool ShowRemoveWarning() 
        {
            return Util.Dialogs.ShowWarning(PluginResource.Perms_Util_RemovingAccessRule,
                    PluginResource.Perms_Util_ConfirmRemoval,
                    System.Windows.Forms.MessageBoxButtons.YesNo,
                    System.Windows.Forms.MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        /// <summary>
        /// Returns true only when every permission belongs to managedObject itself, compared by
        /// reference, so a permission inherited from a parent makes it false. An empty list gives
        /// true; null gives false.
        /// </summary>
        public static bool CanRemoveAcl (Vmomi.ManagedEntity managedObject, IList permissions)
		{
            // ensure that all of the perms are on the target object
			if (permissions == null)
				return false;

            Vmomi.ManagedEntity mo = managedObject;

            foreach (Vmomi.AuthorizationManager.Permission perm in permissions)
            {
                if (mo != perm.Entity)
                    return false;
            }
            return true;
		}

        /// <summary>
        /// Returns true once the removal calls are started, and false when the ownership check
        /// fails, the user answers No, or an exception is thrown.
        /// </summary>
        public static bool DeleteAclMulti(Vmomi.ManagedEntity mo, IList permissions)
        {
            // ensure that all of the perms are on the target object
            if (CanRemoveAcl(mo, permissions))
            {
                try
                {
                    // present the user with a warning.
                    if (ShowRemoveWarning())
                    {

                        Vmomi.AuthorizationManager authorizationManager =
                            XHMService.FromVIService(mo.Service).ExtensionSC.AuthorizationManager;

                        // if the user responded in the afformative, process the requests.
                        foreach (Vmomi.AuthorizationManager.Permission perm in
                            permissions)
                        {
                            // Each removal is its own asynchronous call identified by principal
                            // and group flag, so a later failure in one does not stop the others
                            // from being started.
                            authorizationManager.RemoveEntityPermission(mo, perm.Principal, perm.Group, AsyncCompletion.Handler);
                        }
                        return true;
                    }
                }
                catch (Exception e)
                {
                    Util.Dialogs.ShowException(e);
                }
            }
            return false;
        }

        /// <summary>
        /// Precondition: inPerms must hold at least one Permission, because index 0 is read before
        /// the loop.
        /// </summary>
        public static bool EditAcl(Vmomi.ManagedEntity managedObject, IList inPerms)
        {
            using (FrmAclEdit edit = new FrmAclEdit(managedObject.Service))
            {
                // Seeds the dialog from the selection: roles 5 and 5 with propagate true and false
                // select role 5 with propagate false; roles 5 and 7 clear the role selection.
                // Propagate stays true only if all are true.
                int roleId = ((Vmomi.AuthorizationManager.Permission)inPerms[0]).RoleId;
                bool isPropagate = ((Vmomi.AuthorizationManager.Permission)inPerms[0]).Propagate;
                bool isMixedSelectedPerms = false;

                foreach (Vmomi.AuthorizationManager.Permission eperm in inPerms)
                {
                    if (eperm.RoleId != roleId)
                    {
                        isMixedSelectedPerms = true;
                    }
                    isPropagate &= eperm.Propagate;
                }

                if (!isMixedSelectedPerms)
                {
                    edit.SetRoleId(roleId);
                }
                else
                {
                    edit.ClearRoleSelection();
                }
                edit.Propagate = isPropagate;

                if (edit.ShowDialog() == DialogResult.OK)
                {
                    Vmomi.ManagedEntity mo = managedObject;

                    Vmomi.AuthorizationManager am =
                        XHMService.FromVIService(mo.Service).ExtensionSC.AuthorizationManager;

                    // Create a new permissions set

                    Vmomi.AuthorizationManager.Role selRole = edit.GetRole();
					Vmomi.AuthorizationManager.PermissionArray newPermArray = new Vmomi.AuthorizationManager.PermissionArray();

					foreach (Vmomi.AuthorizationManager.Permission eperm in inPerms)
					{
                        // Display Warning if there is inherited permission
                        Vmomi.ManagedEntity permEntity = eperm.Entity;
                        // A permission on another entity is inherited; confirming builds a new
                        // permission on managedObject instead of changing the parent. Cancel on
                        // any warning returns false before anything is sent.
                        if (permEntity != mo)
                        {
                            string eName = PermUtils.GetEntityDisplayName(eperm.Entity);
                            string warning = String.Format(PluginResource.AclView_Warning_NewPermission, eperm.Principal, eName);
							if (DialogResult.Cancel == Util.Dialogs.ShowWarning(warning, PluginResource.AclView_Warning_Caption,
							                                                MessageBoxButtons.OKCancel,
							                                                MessageBoxDefaultButton.Button2))
                            {
							    return false;
                            }
                        }

						Vmomi.AuthorizationManager.Permission newPerm = new Vmomi.AuthorizationManager.Permission();
						newPerm.Principal = eperm.Principal;
						newPerm.Group = eperm.Group;
						// With no role chosen, as after a mixed selection, each permission keeps
						// its own role.
						if (selRole != null)
						{
							newPerm.RoleId = selRole.RoleId;
						}
						else
						{
							newPerm.RoleId = eperm.RoleId;
						}
						newPerm.Propagate = edit.Propagate;

						newPermArray.Append(newPerm);
					}

                    try
                    {
						// One call carries all rebuilt permissions for managedObject.
						am.SetEntityPermissions(mo, newPermArray, pellaZa.Common.AsyncCompletion.Handler);
                    }
                    catch (Exception e)
                    {
                        Util.Dialogs.ShowException(e);
                        return false;
                    }
                }
            }
            // Also reached when the edit dialog is cancelled, so true does not mean a change was
            // made.
            return true;
        }
	}	
}
