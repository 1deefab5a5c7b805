using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

using EvteTo.Vim.Ui.Framework;
using EvteTo.CustomControls;
using VirtualInfrastructure;
using VpxClientCommon;
using torveTia;
using pellaZa;
using pellaZa.Common;

namespace pellaZa.ToolBars
{
    public class InventoryToolbarContainer : ViewData
    {
        #region Private vars

        /// <summary>
        /// Toolbar currently hosted in this container; it is always one of the entries in
        /// mRecycleableToolbars.
        /// </summary>
        private VimToolBar m_CurrToolbar;
        private InventoryTreeNode mCurrSelectedNode;

        /// <summary>
        /// At most one instance per toolbar type is kept and reused across selections.
        /// </summary>
        private List<VimToolBar> mRecycleableToolbars = new List<VimToolBar>(3);

        /// <summary>
        /// Always remember to set this up before any
        /// mutation tasks occur
        /// </summary>
        private NavView mAssociatedNavView;

        private System.ComponentModel.IContainer components;

        #endregion

        #region Init
        public InventoryToolbarContainer()
        {

        }
        #endregion

        #region Mutators & Monitors
        public NavView AssociatedNavView
        {
            get { return mAssociatedNavView; }
            // The handler is detached from the old view first so that a replaced view can no
            // longer drive this container.
            set
            {
                // Remove the binding and subsequently attach it to other objects
                if (mAssociatedNavView != null)
                   mAssociatedNavView.SelectionChanged -= new SelectionChangedEventHandler(OnSelectionChanged);

                mAssociatedNavView = value;

                if (mAssociatedNavView != null) mAssociatedNavView.SelectionChanged += new SelectionChangedEventHandler(OnSelectionChanged);
            }
        }

        // Listen to any selections that are being made on the navigation panel. For instance,
        // an inventory node selection will make this method set up the toolbar for the
        // selected node.
        private void OnSelectionChanged(NavView sender)
        {
            // The node is stored before setup because SetupRelevantTreeNode reads
            // mCurrSelectedNode rather than its argument.
            mCurrSelectedNode = sender.SelectedInventoryNode;
            OnNewInventoryNode(mCurrSelectedNode);
        }
        #endregion

        #region Toolbar creation helper menthods


        /// <summary>
        /// Create and recycle toolbars
        /// This is called whenever a new selection occurs
        /// The view is updated with the right set of manipulations
        /// which has been defined as toolbar for the given object
        /// </summary>
        /// <param name="newInventoryNode"></param>
        private void OnNewInventoryNode(InventoryTreeNode newInventoryNode)
        {
            // Selections with no managed object, such as placeholder nodes, leave the current
            // toolbar unchanged.
            if (newInventoryNode == null || newInventoryNode.ManagedObject == null) return;
            // The cursor is saved and then restored around the setup.
            Cursor prevCursor = Cursor.Current;
            {
                SetupToolbarForNewObject(newInventoryNode);
            }
            Cursor.Current = prevCursor;

        }

        /// <summary>
        /// Setup the right toolbar for the given object
        /// and show it in the view
        /// </summary>
        /// <param name="newInventoryNode"></param>
        private void SetupToolbarForNewObject(InventoryTreeNode newInventoryNode)
        {
            if (newInventoryNode == null || newInventoryNode.ManagedObject == null) return;

            // When a recycled toolbar is returned, its previous selection is replaced below
            // through its Selected property.
            VimToolBar vbToolbar = CreateOrRecycleToolbarFor(newInventoryNode);
            if (vbToolbar == null) return;
            m_CurrToolbar = vbToolbar;

            // The node is assigned before the control is shown, so the buttons already reflect its
            // state when the toolbar becomes visible.
            SetupRelevantTreeNode(newInventoryNode);

            // Only one toolbar is hosted at a time; the earlier one is removed from Controls but
            // stays in the recycle list.
            Controls.Clear();
            Control mCanvasControl = m_CurrToolbar as Control;
            Controls.Add(mCanvasControl);
            m_CurrToolbar.ViewActivated();
            DoAutoArrangeControls();
        }

        /// <summary>
        /// Create or add the toolbars corresponding to a node in inventory tree
        /// </summary>
        /// <param name="Provider"></param>
        /// <returns></returns>
        private VimToolBar CreateOrRecycleToolbarFor(InventoryTreeNode Provider)
        {
            // Find if we have one which is reusable
            // First determine the type of toolabr to obtain
            Type ToolBarType = GetToolbarType(Provider.ManagedObject);
            if (ToolBarType == null) return null;

            // Next iterate through the list to find out an equivalent resource
            // and reuse it
            for (int i = 0; i < mRecycleableToolbars.Count; i++)
            {
                VimToolBar reusableToolbar = (VimToolBar)mRecycleableToolbars[i];

                // if such an instance is found then reuse it
                if (reusableToolbar.GetType() == ToolBarType)
                    return reusableToolbar;
            }

            // Create a new one for reuse if and only if an existing object
            // cannot be found
            VimToolBar vbToolbar = null;

            // Every toolbar type must have a public parameterless constructor. GetToolbarType
            // returns null for inventory types it does not map, and those return null above.
            ConstructorInfo CreateToolbarConstructor = ToolBarType.GetConstructor(Type.EmptyTypes);

            vbToolbar = CreateToolbarConstructor.Invoke(null) as VimToolBar;

            // Each new instance is cached so that the next selection of the same type reuses it
            // instead of building a new control.
            mRecycleableToolbars.Add(vbToolbar);
            return vbToolbar;
        }

        /// <summary>
        /// Based on the node type equivalent toolbar that needs to appear in the view
        /// would be decided and returned accordingly.
        /// </summary>
        /// <param name="entity"></param>
        /// <returns></returns>
        private Type GetToolbarType(ManagedObject entity)
        {
            // Only root, host and virtual machine nodes have a toolbar; every other type gives
            // null.
            switch (Common.Inventory.GetType(entity))
            {
                case Common.Inventory.Types.Root:
                    return typeof(RootToolbar);
                case Common.Inventory.Types.HostSystem:
                    return typeof(HostSystemToolbar);
                case Common.Inventory.Types.VirtualMachine:
                    return typeof(VirtualMachineToolbar);
            }
            return null;
        }


        /// <summary>
        /// Based on the type of toolbar proper selection would take place.
        /// </summary>
        /// <param name="newNode"></param>
        private void SetupRelevantTreeNode(InventoryTreeNode newNode)
        {
            // The exact runtime type is compared, so a subclass of one of these toolbars would not
            // be given a node.
            Type TypeOfToolbar = m_CurrToolbar.GetType();

            if (TypeOfToolbar == typeof(RootToolbar))
            {
                (m_CurrToolbar as RootToolbar).SelectedRoot = mCurrSelectedNode as RootNode;
            }
            else if (TypeOfToolbar == typeof(HostSystemToolbar))
            {
                (m_CurrToolbar as HostSystemToolbar).SelectedHost = mCurrSelectedNode as HostSystemNode;
            }
            else if (TypeOfToolbar == typeof(VirtualMachineToolbar))
            {
                (m_CurrToolbar as VirtualMachineToolbar).SelectedVmNode = mCurrSelectedNode as VirtualMachineNode;
            }

        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }
    }
}
