/*
 * Fills a list view with the permissions that apply to the current managed entity, one row per
 * permission showing principal, role and the entity where the permission is defined. AddItems
 * clears existing rows, then AddAclItems starts an asynchronous RetrieveEntityPermissions request
 * and stores it in mOutstandingRPC. The callback drops any reply that is not that stored request,
 * so only the newest request's results are shown. Rows are keyed by a PermissionId, and the
 * context menus delete, edit or add permissions through AuthorizationUI.
 */
using System;
using System.Windows.Forms;
using System.Collections;
using System.Drawing;
using EvteTo.CustomControls;
using VpxClientCommon;
using VpxClientCommon.Util;
using Vmomi;
using VI = Vmomi;
using VimApi=Vmomi;
using EvteTo.Vim.Ui.Framework;
using torveTia;
using pellaZa.Common.Actions;

namespace pellaZa.Permissions {

public class AclList : ListViewData
{
   /// <summary>
   /// Latest pending permission request; each reply is checked against it, and it is cleared once
   /// the matching reply arrives.
   /// </summary>
   private VirtualInfrastructure.MethodInvocation  mOutstandingRPC = null;
   
   public AclList()
   {
   }

   public override void SaveHeaderProp()
   {
   }
   public override void GetHeaderProp()
   {

      } // GetHeaderProp

      public override void AddItems()
   {
      // Old rows are removed first so a refresh does not keep permissions that no longer exist.
      if (Items.Count > 0)
      {
         RemoveItems(true);
      }
            AddAclItems();
       
   }

   public void AddAclItems()
   {
      var conn = XHMService.FromVIService(VimContext.Service);
      // When not connected no request is sent, so after a refresh the list stays empty.
      if (!conn.IsConnected)
         return;
     VI.AuthorizationManager authzManager = conn.ExtensionSC.AuthorizationManager;
     // Overwriting the field makes any earlier request still in flight stale, and its reply will
     // be ignored.
     mOutstandingRPC = authzManager.RetrieveEntityPermissions((Vmomi.ManagedEntity)base.ManagedObject, true, new 
       VirtualInfrastructure.MethodInvocationReturnHandler(OnEntityPermissionsRetrieved)); 
   }


    void OnEntityPermissionsRetrieved(VirtualInfrastructure.MethodInvocation mi)
    {
       // A superseded reply is discarded; its error is only traced, never shown to the user.
       if (mi != mOutstandingRPC)
       {

          if (mi.Error != null)
          {
             Log.Trace(mi.Error, "MovingOn");
          }
          return;
       }

       mOutstandingRPC = null;

       if (mi.ReturnValue is VI.AuthorizationManager.PermissionArray)
       {
          VI.AuthorizationManager.PermissionArray permissions = (VI.AuthorizationManager.PermissionArray)mi.ReturnValue;

          // Redraw is off while rows are added in bulk and turned back on after the loop.
          EnableSetRedraw = false;

          foreach (VI.AuthorizationManager.Permission p in permissions)
          {
             // The key is built from principal, role, entity and group, so two permissions equal
             // in all four share one row.
             PermissionId pId;

             pId.Principal = p.Principal;
             pId.RoleId = p.RoleId;
             pId.Entity = p.Entity;
             pId.Group = p.Group;

             AddItemEx(pId, p);
          }

          EnableSetRedraw = true;
       }

       // A NoPermission error is ignored silently, as is ManagedObjectNotFound; any other error is
       // shown in a dialog, after any rows from the return value were added.
       if (mi.Error != null && !(mi.Error is VI.Fault.NoPermission))
       {
          if (mi.Error is VI.Fault.ManagedObjectNotFound)
             return;

          Dialogs.ShowException(mi.Error);
       }
   }

   void AddItemEx(PermissionId pId, VI.AuthorizationManager.Permission p)
   {
      try
      {
         AddItem(pId, p);
      }
      catch (Exception e)
      {
         Dialogs.ShowException(e);
      }
   }

   public override ListViewItem AddItem(object tag, object obj)
   {
      try
      {
         // A duplicate key returns the existing row instead of adding a second one.
         if (m_dictionary.Contains(tag))
         {
            return (ListViewItem)m_dictionary[tag];
         }

         return base.AddItem(tag, obj);
      }
      catch (Exception e)
      {
         // Failures are shown and null is returned, so callers may get no row.
         Dialogs.ShowException(e);
         return null;
      }
   }

   /// <summary>
   /// Fills column 0 with the principal and a user or group icon, column 1 with the role's display
   /// name, and column 2 with where the permission is defined; any exception is traced and false is
   /// returned.
   /// </summary>
   public override bool AddSubItems(ListViewItem item, object obj)
   {
      try
      {

         VI.AuthorizationManager.Permission p = (VI.AuthorizationManager.Permission)obj;
         ((ItemInfo)item.Tag).Tag = obj;

         TextObject txt = AddTextSubItem(item, "", 0, "");
         txt.TextList[0] = p.Principal;
         txt.ImageIndex = p.Group ? (int)aclIcons.Group : (int)aclIcons.User;
         item.SubItems[0].Text = txt.TextList[0];

         TextObject txt2 = AddTextSubItem(item, "", 1, "");
         txt2.TextList[0] = PermUtils.GetRoleDisplayName(p.RoleId, mVimContext.Service);
         item.SubItems[1].Text = txt2.TextList[0];

         TextObject txt3 = AddTextSubItem(item, "definedIn", 2, "");
         String txt3String = "";
         //we have to check id like this since p.Entity is a lightweight object
         if (((Object)ManagedObject).Equals(p.Entity))
         {
            txt3String = PluginResource.Perms_AclList_ThisObject;
         }
         else
         {
            txt3String = PermUtils.GetEntityDisplayName(p.Entity);
            txt3.LinkLabelText = txt3String;
            txt3.LinkData = p.Entity;
         }

         txt3.TextList[0] = txt3String;
         item.SubItems[2].Text = txt3.TextList[0];
         txt3.ImageIndex = -1;

         return true;
      }
      catch (Exception e)
      {
         Log.Trace(e, "listerror");
         return false;
      }

   }

   protected override void OnLinkLabelClicked(LinkObject linkObject)
   {
   }

   #region Actions

   private enum aclIcons
   {
      User = 0,
      Warning = 1,
      Group = 2,
   }

   public void AddAcl()
   {
      AuthorizationUI.AddAcl(this, base.ManagedObject as ManagedEntity, mVimContext.Service);
   }

   /// <summary>
   /// The context data holds the current managed object and the selection, each added only when not
   /// null.
   /// </summary>
   private VimContext ConstructVimContextFrom(System.Collections.ArrayList selection)
   {
      VimContextImpl vimContext = new VimContextImpl();
      vimContext.Service = VimContext.Service;

      DynamicPropertySetImpl prop = new DynamicPropertySetImpl();
      if (base.ManagedObject != null)
      {
         prop.AddProperty(base.ManagedObject);
      }
      if (selection != null)
      {
         prop.AddProperty(selection);
      }

      vimContext.Data = prop;

      return vimContext;
   }

   public override void DoContextMenu(ListViewItem item, Point pt)
   {
      UiActionUtils.ListViewData.ShowMenu(this, pt, CtxMenu);
   }

   public override void DoDefaultContextMenu(Point pt)
   {
      UiActionUtils.ListViewData.ShowDefaultMenu(this, pt,
         UiAction<InventoryTreeNode>.New(PluginResource.AclList_Menu_AddPermission)
         .Privilege(VmomiSupport.PrivilegeIds.Authorization.ModifyPermissions)
         .Execute((InventoryTreeNode node) => { this.AddAcl(); })
         .ToAction()
         );
   }

   public bool CanRemove()
   {
      return AuthorizationUI.CanRemoveAcl(base.ManagedObject as ManagedEntity, GetSelection());
   }

   public override bool DoDelete()
   {
      AuthorizationUI.DeleteAclMulti(base.ManagedObject as ManagedEntity, GetSelection());
      // Deletion is handed to DeleteAclMulti with the current selection; false is returned and no
      // rows are removed here.
      return false;
   }

   /// <summary>
   /// Both actions require the ModifyPermissions privilege; Delete is enabled only when
   /// CanRemoveAcl allows it, Properties always.
   /// </summary>
   private static readonly UiActionBase[] CtxMenu = new UiActionBase[]
   {
      UiAction<InventoryTreeNode>.New("&Delete")
         .Privilege(VmomiSupport.PrivilegeIds.Authorization.ModifyPermissions)
         .Execute((target, auxData) => AuthorizationUI.DeleteAclMulti( TranslateEntity(target), auxData),
                  (target, auxData) => AuthorizationUI.CanRemoveAcl(TranslateEntity(target), auxData))
         .ToAction(),

      UiAction<InventoryTreeNode>.New("&Properties...")
         .Privilege(VmomiSupport.PrivilegeIds.Authorization.ModifyPermissions)
         .Execute((target, auxData) => AuthorizationUI.EditAcl(TranslateEntity(target), auxData),
                  (target, auxData) => true)
         .ToAction()
   };

   private static ManagedEntity TranslateEntity(InventoryTreeNode node)
   {
      // The tree's root node maps to the service's root folder; other nodes use their own
      // ManagedObject, which becomes null if it is not a ManagedEntity.
      if (node == node.Owner.Root)
         return node.Owner.Service.ExtensionSC.RootFolder;
      else
         return node.ManagedObject as ManagedEntity;
      }



   #endregion Actions

   }//class
}//ns
