using System;
using System.Windows.Forms;
using EvteTo.CustomControls;
using static Vmomi.Core.PropertyCollector;
using torveTia;

namespace pellaZa
{
    /// <summary>
    /// Event handler to track selected node(inventory object) is changed.
    /// </summary>
    internal class MenuItemManager
    {
        #region Private Data Member
        private static InventoryTreeNode mCurrSelectedNode;
        #endregion Private Data Member

        #region Public Accessor
        /// <summary>
        /// Get and set mCurrSelectedNode
        /// </summary>
        public static InventoryTreeNode CurrSelectedNode
        {
            get
            {
                return mCurrSelectedNode;
            }

            set
            {
                mCurrSelectedNode = value;
            }
        }
        #endregion Public Accessor

        #region Event Handlers
        /// <summary>
        /// Event handler function for NavView.InventoryTreeSelectedNodeChangedEvent.
        /// </summary>
        /// <param name="sender"></param>
        public static void OnInventoryNodeSelectedChange(NavView sender)
        {
            // Every selection change rebuilds the plugin main menu submenus for the new node.
            mCurrSelectedNode = sender.SelectedInventoryNode;
            EnableMenuItems();
        }

        /// <summary>
        /// Reset menu item status(enable/disable) according to current inventory node type.
        /// This is called within function OnInventoryNodeSelectedChange.
        /// </summary>
        static private void EnableMenuItems()
        {
            PluginMainMenus pluginMainMenus = PluginMainMenus.Instance;
            // Re-enables the top menu, which AddSubItemsToExtension disables.
            pluginMainMenus.contextMenuPluginMainMenu.Enabled = true;

            ContextMenuStrip contextMenuStrip = null;
            ToolStripMenuItem toolStripMenuItem = null;

            // Check Managed Object Type
            if (mCurrSelectedNode is torveTia.RootNode)
            {
                pluginMainMenus.ItemRoot.Enabled = true;
                pluginMainMenus.ItemHost.Enabled = false;
                pluginMainMenus.ItemVM.Enabled = false;

                contextMenuStrip = InventoryContextMenus.Compute(mCurrSelectedNode);
                toolStripMenuItem = pluginMainMenus.ItemRoot;
            }
            else if (mCurrSelectedNode is torveTia.HostSystemNode)
            {
                pluginMainMenus.ItemRoot.Enabled = false;
                pluginMainMenus.ItemHost.Enabled = true;
                pluginMainMenus.ItemVM.Enabled = false;
                
                contextMenuStrip = InventoryContextMenus.Compute(mCurrSelectedNode);
                toolStripMenuItem = pluginMainMenus.ItemHost;
            }
            else if (mCurrSelectedNode is torveTia.VirtualMachineNode)
            {
                pluginMainMenus.ItemRoot.Enabled = false;
                pluginMainMenus.ItemHost.Enabled = false;
                pluginMainMenus.ItemVM.Enabled = true;

                contextMenuStrip = InventoryContextMenus.Compute(mCurrSelectedNode);
                toolStripMenuItem = pluginMainMenus.ItemVM;
            }

            // Clear all menu items
            ClearDisableInventoryMenus(toolStripMenuItem);

            if (contextMenuStrip != null)
            {
                DropItems(toolStripMenuItem);
                // Each built item is taken out of the built menu before it goes into the main menu
                // submenu (Mono's Add does not take it out of its old collection).
                while (contextMenuStrip.Items.Count > 0)
                {
                    ToolStripItem item = contextMenuStrip.Items[0];
                    contextMenuStrip.Items.RemoveAt(0);
                    toolStripMenuItem.DropDownItems.Add(item);
                }
            }
        }

        /// <summary>
        /// Rebuilds the top menu with the three items, all disabled, for EnableMenuItems to switch
        /// back on.
        /// </summary>
        static private void AddSubItemsToExtension()
        {
            PluginMainMenus pluginMainMenus = PluginMainMenus.Instance;

            pluginMainMenus.contextMenuPluginMainMenu.DropDownItems.Clear();

            // Set all menu items disable
            pluginMainMenus.contextMenuPluginMainMenu.Enabled = false;
            pluginMainMenus.ItemRoot.Enabled = false;
            pluginMainMenus.ItemHost.Enabled = false;
            pluginMainMenus.ItemVM.Enabled = false;

            pluginMainMenus.contextMenuPluginMainMenu.DropDownItems.AddRange(
                new ToolStripMenuItemEx[]
                { 
                    pluginMainMenus.ItemRoot, 
                    pluginMainMenus.ItemHost, 
                    pluginMainMenus.ItemVM
                }
                );
        }

        /// <summary>
        /// Event handler to track a node item selected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static public void OnPluginMainMenuDropDownOpenning(Object sender, EventArgs e)
        {
            ToolStripMenuItemEx senderMenu = sender as ToolStripMenuItemEx;

            // A disabled top menu is left as it is on opening.
            if (senderMenu.Enabled)
            {
                // Order matters: the items are first reset to disabled, then EnableMenuItems
                // enables the one matching the current node.
                AddSubItemsToExtension();

                // reset the ItemRoot, ItemHost, ItemVM
                EnableMenuItems();
            }
        }

        static public void OnNodeItemSelected(Object sender, EventArgs e)
        {
            // Get this menu
            ToolStripMenuItem senderMenu = sender as ToolStripMenuItem;
            PluginMainMenus pluginMainMenus = PluginMainMenus.Instance;

            if (senderMenu.Enabled)
            {
                ContextMenuStrip contextMenuStrip = null;
            
                if(senderMenu == pluginMainMenus.ItemRoot)
                {
                    pluginMainMenus.ItemRoot.Enabled = true;
                    // Each branch builds from the current node whatever its type, so the menu
                    // follows the node, not the item clicked.
                    contextMenuStrip = InventoryContextMenus.Compute(mCurrSelectedNode);
                }
                else if (senderMenu == pluginMainMenus.ItemHost)
                {
                    pluginMainMenus.ItemHost.Enabled = true;
                    contextMenuStrip = InventoryContextMenus.Compute(mCurrSelectedNode);
                }
                else if (senderMenu == pluginMainMenus.ItemVM)
                {
                    pluginMainMenus.ItemVM.Enabled = true;
                    contextMenuStrip = InventoryContextMenus.Compute(mCurrSelectedNode);
                }

                // Clear all InventoryMenuItem
                ClearDisableInventoryMenus(senderMenu);

                if (contextMenuStrip != null)
                {
                    DropItems(senderMenu);
                    while (contextMenuStrip.Items.Count > 0)
                    {
                        ToolStripItem item = contextMenuStrip.Items[0];
                        contextMenuStrip.Items.RemoveAt(0);
                        senderMenu.DropDownItems.Add(item);
                    }
                }
            }
            // endif senderMenu.Enabled
        }

        static private void ClearDisableInventoryMenus(ToolStripMenuItem skipMenu)
        {
            PluginMainMenus pluginMainMenus = PluginMainMenus.Instance;

            // This cast fails if the top menu holds any item that is not a ToolStripMenuItem.
            foreach (ToolStripMenuItem menuItem in pluginMainMenus.contextMenuPluginMainMenu.DropDownItems)
            {
                if (menuItem != null && menuItem != skipMenu)
                {
                    DropItems(menuItem);
                    // Each cleared submenu gets one empty item so it still shows its drop-down
                    // arrow.
                    menuItem.DropDownItems.Add(new ToolStripMenuItem());
                }
            }
        }

        /// <summary>
        /// Empties a submenu. Mono keeps a dropped item's shortcut working, bound to the node the item
        /// was built for, so the dropped items, and those of their submenus, lose their shortcuts.
        /// </summary>
        static private void DropItems(ToolStripMenuItem menu)
        {
            foreach (ToolStripItem item in menu.DropDownItems)
            {
                ToolStripMenuItem menuItem = item as ToolStripMenuItem;
                if (menuItem != null)
                {
                    menuItem.ShortcutKeys = Keys.None;
                    DropItems(menuItem);
                }
            }
            menu.DropDownItems.Clear();
        }
        #endregion
    }
}
