/*
 * Static helpers that resolve a managed object to its inventory tree node, its name, or whether it
 * is the root folder. Each one goes through XHMService.FromVIService to reach the ServiceDetails
 * attached to the object's service, and yields null or false when there is no such attachment.
 */
namespace torveTia {
   using VirtualInfrastructure;
   using Vmomi;

   #region Inventory Helper Methods
   public static class InvUtils {

      /// <summary>
      /// Returns null for a null entity or for an entity whose service has no ServiceDetails.
      /// Otherwise the lookup is delegated to that service's inventory, which may itself return
      /// null.
      /// </summary>
      public static InventoryTreeNode GetNode(ManagedObject entity) {
         if (entity == null) return null;
         ServiceDetails sd = XHMService.FromVIService(entity.Service);
         return sd != null ? sd.Inventory.GetNode(entity) : null;
      }

      public static string GetName(ManagedObject entity) {
         var node = GetNode(entity);
         return node != null ? node.Name : null;
      }

      /// <summary>
      /// Compares against the extension service content's RootFolder with Equals, so the result
      /// depends on how ManagedObject defines equality rather than on reference identity.
      /// </summary>
      public static bool IsRootFolder(ManagedObject entity) {
         if (entity == null) return false;
         ServiceDetails sd = XHMService.FromVIService(entity.Service);
         return sd != null && sd.ExtensionSC.RootFolder.Equals(entity);
      }

   }
   #endregion Inventory Helper Methods
}
