/*
 * Internal contract for inventory tree nodes: one-time setup, a property collector FilterSpec,
 * per-property updates, and an event that passes child membership changes in batches.
 */
namespace torveTia
{
   using static Vmomi.Core.PropertyCollector;

   internal interface InternalInventoryTreeNode : InventoryTreeNode
   {
      void Initialize();
      FilterSpec FilterSpec { get;}

      void ProcessUpdateProperty(Vmomi.DynamicProperty dProperty);

      event InternalMoMembershipUpdatesHandler ChildrenMembershipChangedListeners;
   }

   internal delegate void InternalMoMembershipUpdatesHandler(InternalMoMembershipUpdateArray updates);
}
