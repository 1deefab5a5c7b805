using System;
using torveTia;

namespace pellaZa.Permissions
{
   /// <summary>Display names for the permission list and its dialogs.</summary>
   internal static class PermUtils
   {
      /// <summary>The roles defined on the extension's server behind the service.</summary>
      public static Vmomi.AuthorizationManager.RoleArray GetRoles(VmomiSupport.Service service)
      {
         return XHMService.FromVIService(service).ExtensionSC.AuthorizationManager.GetRoleList();
      }

      /// <summary>The role's name, or its id as text when the server has no such role.</summary>
      public static string GetRoleDisplayName(int roleId, VmomiSupport.Service service)
      {
         foreach (Vmomi.AuthorizationManager.Role role in GetRoles(service))
         {
            if (role.RoleId == roleId)
            {
               return role.Name;
            }
         }
         return roleId.ToString();
      }

      /// <summary>The name the inventory shows for the entity, else the name the server gives.</summary>
      public static string GetEntityDisplayName(Vmomi.ManagedEntity entity)
      {
         ServiceDetails service = XHMService.FromEntity(entity);
         InventoryTreeNode node = service != null ? service.Inventory.GetNode(entity) : null;
         return node != null ? node.Name : entity.GetName();
      }
   }

   /// <summary>Privilege checks the permission views make before offering a change.</summary>
   internal static class Hacks
   {
      public static bool CheckPrivilegeOnEntity(Vmomi.ManagedEntity entity, VmomiSupport.PrivilegeId privilege)
      {
         ServiceDetails service = XHMService.FromEntity(entity);
         return service != null && service.Permissions.IsPrivilegeGrantedOnEntity(entity, privilege);
      }
   }
}
