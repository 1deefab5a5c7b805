/*
 * Builds and shows context menus, and runs keyboard shortcuts, for inventory tree nodes.
 * GetActionsForNodeType picks one of three static action lists by the node's managed object type:
 * root, host or virtual machine. ActionDriver turns that list plus an ActionContext for the node
 * or nodes into a ContextMenuStripEx, and ShowMenu displays it at a screen point. Other node types
 * and null nodes get no menu and no shortcut.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using EvteTo.CustomControls;
using pellaZa.Common;
using pellaZa.Common.Actions;
using static pellaZa.Common.UiCommands;
using torveTia;

namespace pellaZa
{
    /// <summary>
    /// Summary description for InventoryContextMenus
    /// </summary>
    internal class InventoryContextMenus
    {
        #region Menus

        /// <summary>
        /// Menu definitions
        /// </summary>
        static readonly UiActionBase[] RootMenu = new UiActionBase[] {
            Root.AddHostAction,
            Root.AddHostsFromSCVMMAction
        };

        /// <summary>
        /// UiSeparator.Instance is one shared object placed wherever a divider is wanted among the
        /// host actions.
        /// </summary>
        static readonly UiActionBase[] HostMenu = new UiActionBase[] {
            Host.CreateVMAction,
            UiSeparator.Instance,
            Host.ConnectAction,
            Host.DisconnectAction,
            Host.ShutdownAction,
            Host.RebootAction,
            Host.OpenConsoleAction,
            UiSeparator.Instance,
            Host.RemoveAction,
        };

        /// <summary>
        /// The power actions sit in a nested group whose caption comes from the plugin resources.
        /// </summary>
        static readonly UiActionBase[] VMMenu = new UiActionBase[] {
            new UiActionGroup(
                PluginResource.InventoryMenus_VM_PowerGroup_Name,
                new UiActionBase[] {
                    VirtualMachine.PowerOnAction,
                    VirtualMachine.PowerOffAction,
                    VirtualMachine.SuspendAction,
                    VirtualMachine.ResetAction,
                    UiSeparator.Instance,
                    VirtualMachine.ShutdownGuestAction
                }),
            VirtualMachine.OpenConsoleAction,
            UiSeparator.Instance,
            VirtualMachine.EditAction,
            UiSeparator.Instance,
            VirtualMachine.DeleteVMAction,
            UiSeparator.Instance,
            VirtualMachine.ConvertAction
        };

        /// <summary>
        /// Returns one of the shared static arrays, so callers must not change it; null means the
        /// node has no menu.
        /// </summary>
        private static UiActionBase[] GetActionsForNodeType(InventoryTreeNode node)
        {
            if (node == null)
            {
                return null;
            }

            switch (Inventory.GetType(node.ManagedObject))
            {
                case Inventory.Types.Root:
                    return RootMenu;

                case Inventory.Types.HostSystem:
                    return HostMenu;

                case Inventory.Types.VirtualMachine:
                    return VMMenu;

                default:
                    return null;
            }
        }

        /// <summary>
        /// loc is in screen coordinates and is turned into owner client coordinates for Show; the
        /// close callback is attached each time a menu is shown, and false reports that no menu was
        /// built.
        /// </summary>
        static bool ShowMenu(ContextMenuStripEx menu, ToolStripDropDownClosedEventHandler closeCallBack,
            Control owner, Point loc)
        {
            if (menu != null)
            {
                menu.Closed += closeCallBack;
                menu.Show(owner, owner.PointToClient(loc));
                return true;
            }
            return false;
        }

        #endregion Menus

        public static bool Show(InventoryTreeNode node, ToolStripDropDownClosedEventHandler closeCallBack,
            Control owner, Point loc)
        {
            return ShowMenu(Compute(node), closeCallBack, owner, loc);
        }

        public static bool Show(IEnumerable<InventoryTreeNode> nodes, ToolStripDropDownClosedEventHandler closeCallBack,
            Control owner, Point loc)
        {
            return ShowMenu(Compute(nodes), closeCallBack, owner, loc);
        }

        public static ContextMenuStripEx Compute(InventoryTreeNode node)
        {
            UiActionBase[] actions = GetActionsForNodeType(node);
            if (actions != null)
            {
                return ActionDriver.BuildMenu(new ActionContext(node), actions);
            }
            return null;
        }

        /// <summary>
        /// The first node with a known type chooses the action list, yet the context holds every
        /// node: a host followed by a VM gets the host actions over both. An empty or all-unknown
        /// sequence gives null.
        /// </summary>
        public static ContextMenuStripEx Compute(IEnumerable<InventoryTreeNode> nodes)
        {
            foreach (InventoryTreeNode node in nodes)
            {
                UiActionBase[] actions = GetActionsForNodeType(node);
                if (actions != null)
                {
                    return ActionDriver.BuildMenu(new ActionContext(nodes), actions);
                }
            }

            return null;
        }
        
        /// <summary>
        /// Returns false when the node has no action list; otherwise it returns
        /// ActionDriver.ExecuteByShortcut's result for that node's actions.
        /// </summary>
        public static bool ExecuteByShortcut(InventoryTreeNode node, Keys shortcut)
        {
            UiActionBase[] actions = GetActionsForNodeType(node);

            return
                actions != null &&
                ActionDriver.ExecuteByShortcut(shortcut, new ActionContext(node), actions);
        }
    }
}
