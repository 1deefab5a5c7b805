namespace pellaZa.Common.Actions
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using EvteTo.CustomControls;
    using VirtualInfrastructure;
    using torveTia;

    /// <summary>
    /// Shows action menus for lists whose rows or whose object are inventory entities.
    /// </summary>
    static class UiActionUtils
    {
        public static class ListViewData
        {
            /// <summary>
            /// The inventory menu for the nodes of the selected rows (each row's tag is its node),
            /// at pt in the list's client coordinates.
            /// </summary>
            public static void ShowInventoryMenu(ListViewEx list, Point pt)
            {
                List<InventoryTreeNode> nodes = new List<InventoryTreeNode>();
                foreach (ListViewItem item in list.SelectedItems)
                {
                    InventoryTreeNode node = list.GetItemTag(item) as InventoryTreeNode;
                    if (node != null)
                    {
                        nodes.Add(node);
                    }
                }
                ContextMenuStripEx menu = InventoryContextMenus.Compute(nodes);
                if (menu != null)
                {
                    menu.Show(list, pt);
                }
            }

            /// <summary>
            /// The actions for the list's object, with the selected rows as aux data.
            /// </summary>
            public static void ShowMenu(VpxClientCommon.ListViewData list, Point pt, UiActionBase[] actions)
            {
                Show(list, pt, actions, list.GetSelection());
            }

            /// <summary>
            /// The actions for the list's object when no row was clicked.
            /// </summary>
            public static void ShowDefaultMenu(VpxClientCommon.ListViewData list, Point pt, params UiActionBase[] actions)
            {
                Show(list, pt, actions, null);
            }

            private static void Show(VpxClientCommon.ListViewData list, Point pt, UiActionBase[] actions, IList auxData)
            {
                InventoryTreeNode node = NodeOf(list.ManagedObject);
                if (node == null)
                {
                    return;
                }
                ActionContext ctx = new ActionContext(new InventoryTreeNode[] { node }, auxData);
                ActionDriver.BuildMenu(ctx, actions).Show(list, pt);
            }

            /// <summary>
            /// The extension's root folder stands for the tree's root node.
            /// </summary>
            private static InventoryTreeNode NodeOf(ManagedObject mo)
            {
                ServiceDetails service = XHMService.FromEntity(mo);
                if (service == null || service.Inventory == null)
                {
                    return null;
                }
                if (service.ExtensionSC != null && mo.Equals(service.ExtensionSC.RootFolder))
                {
                    return service.Inventory.Root;
                }
                return service.Inventory.GetNode(mo);
            }
        }
    }
}
