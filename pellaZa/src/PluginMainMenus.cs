namespace pellaZa
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    using EvteTo.CustomControls;
    using EvteTo.Vim;

    class PluginMainMenus : UserControl
    {
        private System.ComponentModel.IContainer components;
        private EvteTo.CustomControls.ToolStripMenuItemEx mContextMenuPluginMainMenu;

        /// <summary>
        /// Private so that Instance is the only way to obtain the menus.
        /// </summary>
        private PluginMainMenus()
        {
            InitializeComponent();
        }
        #region Data items
        private static PluginMainMenus _instance;
        public static PluginMainMenus Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Created on first access and then kept, so every caller shares the same menu
                    // items and handlers.
                    _instance = new PluginMainMenus();
                }
                return _instance;
            }
        }
        #endregion

        public EvteTo.CustomControls.ToolStripMenuItemEx contextMenuPluginMainMenu
        {
            get { return mContextMenuPluginMainMenu; }
        }

        #region Entity dependent plugins
        private EvteTo.CustomControls.ToolStripMenuItemEx mItemRoot;
        private EvteTo.CustomControls.ToolStripMenuItemEx mItemHost;
        private EvteTo.CustomControls.ToolStripMenuItemEx mItemVM;

        public EvteTo.CustomControls.ToolStripMenuItemEx ItemRoot
        { get { return mItemRoot; } }
        public EvteTo.CustomControls.ToolStripMenuItemEx ItemHost
        { get { return mItemHost; } }
        public EvteTo.CustomControls.ToolStripMenuItemEx ItemVM
        { get { return mItemVM; } }
        #endregion

        /// <summary>
        /// Starts false.
        /// </summary>
        public bool IsExtensionActive = false;
        /// <summary>
        /// Builds the main menu with its three fixed submenus. Each submenu loads its entries only
        /// when its drop-down opens, through the shared MenuItemManager handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PluginMainMenus));
            this.mContextMenuPluginMainMenu = new EvteTo.CustomControls.ToolStripMenuItemEx(PluginResource.Plugin_MHM);
            this.mItemRoot = new EvteTo.CustomControls.ToolStripMenuItemEx(PluginResource.Plugin_RootNodeItem);
            this.mItemHost = new EvteTo.CustomControls.ToolStripMenuItemEx(PluginResource.Plugin_HostNodeItem);
            this.mItemVM = new EvteTo.CustomControls.ToolStripMenuItemEx(PluginResource.Plugin_VMNodeItem);
            this.SuspendLayout();
            // 
            // mContextMenuPluginMainMenu
            // 
            this.mContextMenuPluginMainMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[]
            {
                mItemRoot,
                mItemHost,
                mItemVM
            });
            this.mContextMenuPluginMainMenu.Name = "PluginMainMenu";
            resources.ApplyResources(this.mContextMenuPluginMainMenu, "PluginMainMenu");
            this.mContextMenuPluginMainMenu.DropDownOpening += new System.EventHandler(MenuItemManager.OnPluginMainMenuDropDownOpenning);
            // 
            // mItemRoot
            // 
            mItemRoot.Id = -1; // we use this as a flag to tell whether it is a static defined menu item or the menu item read from server. We should always check this flag
            mItemRoot.Name = "mItemRoot";
            mItemRoot.Padding = new System.Windows.Forms.Padding(0);
            resources.ApplyResources(mItemRoot, "mItemRoot");
            mItemRoot.DropDownOpening += new System.EventHandler(MenuItemManager.OnNodeItemSelected);
            // 
            // mItemHost
            // 
            mItemHost.Id = -1; // we use this as a flag to tell whether it is a static defined menu item or the menu item read from server. We should always check this flag
            mItemHost.Name = "mItemHost";
            mItemHost.Padding = new System.Windows.Forms.Padding(0);
            resources.ApplyResources(mItemHost, "mItemHost");
            mItemHost.DropDownOpening += new System.EventHandler(MenuItemManager.OnNodeItemSelected);
            //
            // mItemVM
            //
            mItemVM.Id = -1; // we use this as a flag to tell whether it is a static defined menu item or the menu item read from server. We should always check this flag
            mItemVM.Name = "mItemVM";
            mItemVM.Padding = new System.Windows.Forms.Padding(0);
            resources.ApplyResources(mItemVM, "mItemVM");
            mItemVM.DropDownOpening += new System.EventHandler(MenuItemManager.OnNodeItemSelected);
            // 
            // PluginMainMenus
            // 
            this.Name = "PluginMainMenus";
            
            this.ResumeLayout(false);

        }
    }
}
