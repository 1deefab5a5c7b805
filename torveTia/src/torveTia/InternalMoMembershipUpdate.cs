/*
 * Holds a single node together with the property collector's ObjectUpdate.Kind, which says how
 * that node's membership changed; both fields can still be set after construction.
 */
namespace torveTia
{
   using static Vmomi.Core.PropertyCollector;

   internal class InternalMoMembershipUpdate
   {
      protected ObjectUpdate.Kind mKind_;
      protected InternalInventoryTreeNode mNode;

      /// <summary>
      /// Leaves Node null and Kind_ at the enum's default value until the setters fill them.
      /// </summary>
      public InternalMoMembershipUpdate() {}

      public InternalMoMembershipUpdate(InternalInventoryTreeNode node,
                                        ObjectUpdate.Kind kind)
      {
         mNode = node;
         mKind_ = kind;
      }

      public ObjectUpdate.Kind Kind_
      {
         get { return mKind_; }
         set { mKind_ = value; }
      }

      public InternalInventoryTreeNode Node
      {
         get { return mNode; }
         set { mNode = value; }
      }

      public static InternalMoMembershipUpdate NewInstance()
      {
         return new InternalMoMembershipUpdate();
      }
   }
}
