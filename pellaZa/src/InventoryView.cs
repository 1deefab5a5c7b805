/*
 * Hosts the inventory screen: a toolbar created up front, and a navigation tree plus property pane
 * that are built only once the server connection cache is ready. If the cache already exists, the
 * constructor builds them at once. Otherwise a loading placeholder fills the view until the
 * connection manager's initialized notification runs Init on the UI thread. Init wires the toolbar
 * and property container to the same navigation view. The view also switches the plugin context
 * menu on show and hide, and routes keyboard shortcuts to inventory context-menu commands.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

using VpxClient.Common;
using VpxClientCommon;
using EvteTo.CustomControls;
using EvteTo.Vim.Ui.Framework;
using VirtualInfrastructure;
using torveTia;
using pellaZa.ToolBars;

// ReSharper disable once CheckNamespace
namespace pellaZa {
	internal class InventoryView : ViewData {
		private NavView mNavView;
		private PropViewContainer mPropViewContainer;
		private InventoryToolbarContainer _toolbarContainer;

		//for loading time when cache is not already built
		private LoadingPropView mLoadingPropView;

		public InventoryView() {
			InitializeComponent();

			AllowContextChildOverwrite(false);

			if (ServerConnectionManager.Instance.Initialized) {// cache is already built
				Init(TopLevelControl as Form, Parent, 0);
			}
			else {// this code would be called when vcenter is started when cache is not already built and this view is the start view
				// when cache is built just the left-side tree is initialized. the _init method must be called to initialize the right side
				mLoadingPropView = new LoadingPropView();
				mLoadingPropView.Dock = DockStyle.Fill;
				Controls.Add(mLoadingPropView);
				ServerConnectionManager.Instance.InitializedListener +=
					OnCacheBuildComplete;
			}
		}

		public override VimContext VimContext {
			set {
                this.mVimContext = value;
            }
		}

		public override void Init(Form main, Control parent, long styleEx) {
			// Returns early once the navigation view exists, so the constructor path and the cache
			// listener cannot both build the panes.
			if (mNavView != null) return;

			if (mLoadingPropView != null) {
				Controls.Remove(mLoadingPropView);
			}

			InitNavView(main);
			// Must follow InitNavView because it hands the new navigation view to the toolbar; the
			// property container below is linked to it the same way.
			InitToolbarContainer(main);
			InitPropViewContainer(main);

			// The splitter belongs to the navigation view, so all three are added together only
			// after both panes exist.
			Controls.AddRange(new Control[] { mPropViewContainer, mNavView.Splitter, mNavView });
			Views.Add(mNavView);
			Views.Add(mPropViewContainer);

			// Selects the first inventory root if nothing is selected yet.
			mNavView.EnsureServiceSelection();
		}

		private void InitToolbarContainer(Form main) {
			_toolbarContainer.AssociatedNavView = mNavView;
		}

		private void InitNavView(Form main) {
			mNavView = new NavView();
			mNavView.Name = Name + ".NavView";
			mNavView.ViewID = ViewID.Inventory;
			mNavView.ViewType = ViewType.NavView;
			mNavView.HasBorder = true;
			mNavView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			mNavView.Init(main, this, 6176L);
			mNavView.SelectionChanged += OnSelectionChanged;
		}

		private void InitPropViewContainer(Form main) {
			mPropViewContainer = new PropViewContainer();
			mPropViewContainer.ViewID = ViewID.PropView;
			mPropViewContainer.ViewType = ViewType.NavView;
			mPropViewContainer.Init(main, this, 513L);
			mPropViewContainer.PostInit();

			mPropViewContainer.AssociatedNavView = mNavView;
			mPropViewContainer.ContentChanged += OnPropContentChanged;
			mPropViewContainer.ViewChanged += OnPropViewChanged;
		}

		private void OnCacheBuildComplete() {
			// Init creates and adds controls, so it is marshalled to the thread that owns this
			// control; Invoke makes the caller wait until Init has finished.
			Invoke((MethodInvoker)delegate {
				Init(TopLevelControl as Form, Parent, 0);
			});
		}


		public override void OnViewShown() {
			base.OnViewShown();
			var menus = PluginMainMenus.Instance;
			menus.contextMenuPluginMainMenu.Enabled = true;
			menus.IsExtensionActive = false;
		}

		public override void OnViewHidden() {
			base.OnViewHidden();
			var menus = PluginMainMenus.Instance;
			// When the view is hidden while an extension is flagged active, the menu stays enabled
			// and the flag is reset; otherwise the menu is disabled until the view is shown again.
			if (menus.IsExtensionActive) {
				menus.contextMenuPluginMainMenu.Enabled = true;
				menus.IsExtensionActive = false;
			}
			else {
				menus.contextMenuPluginMainMenu.Enabled = false;
			}
		}

        private void OnSelectionChanged(object sender) {
		}

		private void OnPropContentChanged(object sender, object reason) {
		}

		private void OnPropViewChanged(object sender) {
		}

		private bool IsXvpInventoryViewActive() {
			// Shortcuts only apply when the main view's active view is an InventoryView.
			var view = Globals.TheApp.MainView.GetActiveView() as VimView;
			return view != null && view is InventoryView;
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			// Only key-down messages are matched, and only after Init has created the navigation
			// view; returning true consumes a key that ran a context-menu command on the selected
			// node, otherwise normal processing continues.
			if (mNavView != null && IsXvpInventoryViewActive() && msg.Msg == Win32.WM_KEYDOWN && InventoryContextMenus.ExecuteByShortcut(mNavView.SelectedInventoryNode, keyData))
				return true;

			return base.ProcessCmdKey(ref msg, keyData);
		}

		void DoResetDockPadding() {
			// Docked children start below the toolbar, offset by its height, when it is visible,
			// and at the top edge when it is hidden.
			if (_toolbarContainer.Visible) {
				DockPadding.Top = _toolbarContainer.Height;
			}
			else {
				DockPadding.Top = 0;
			}
		}

		public override bool ToolbarVisible() {
			return (_toolbarContainer.Visible);
		}
		public override void ShowToolbar() {
			// Each call flips visibility rather than forcing it on, then recomputes the padding so
			// the panes move with the toolbar.
			_toolbarContainer.Visible = !(_toolbarContainer.Visible);
			DoResetDockPadding();
		}

		public override void ResetDockPadding() {
			DoResetDockPadding();
		}
		
		/// <summary>
		/// The toolbar container is created here, before the constructor checks the cache, so it
		/// already exists for InitToolbarContainer and the padding methods while the loading view
		/// is shown.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InventoryView));
			this._toolbarContainer = new InventoryToolbarContainer();
			this.SuspendLayout();
			// 
			// _toolbarContainer
			// 
			this._toolbarContainer.Active = false;
			resources.ApplyResources(this._toolbarContainer, "_toolbarContainer");
			this._toolbarContainer.AssociatedNavView = null;
			this._toolbarContainer.AutoArrangeButtons = true;
			this._toolbarContainer.BackColor = System.Drawing.SystemColors.Control;
			this._toolbarContainer.BorderColor = System.Drawing.SystemColors.ControlDark;
			this._toolbarContainer.BottomSeparator = true;
			this._toolbarContainer.ButtonsStartPosition = new System.Drawing.Point(4, 2);
			this._toolbarContainer.ButtonTextOptions = EvteTo.CustomControls.ButtonTextOptions.TextBeside;
			this._toolbarContainer.CanHideToolbar = true;
			this._toolbarContainer.CanShowButtonsTextOptions = true;
			this._toolbarContainer.Content = this._toolbarContainer;
			this._toolbarContainer.ControlIndex = 0;
			this._toolbarContainer.DockPaddingExtend = 6;
			this._toolbarContainer.FilterableDataList = null;
			this._toolbarContainer.FilterControl = null;
			this._toolbarContainer.GapBetweenButtons = 2;
			this._toolbarContainer.HasBorder = false;
			this._toolbarContainer.InsertControl = false;
			this._toolbarContainer.LeftSeparator = false;
			this._toolbarContainer.Name = "_toolbarContainer";
			this._toolbarContainer.Owner = null;
			this._toolbarContainer.RightSeparator = false;
			this._toolbarContainer.Serializable = false;
			this._toolbarContainer.SlidingBtnText = "";
			this._toolbarContainer.StyleEx = ((long)(0));
			this._toolbarContainer.TabStyleButtons = false;
			this._toolbarContainer.ToolbarProp = "";
			this._toolbarContainer.TopSeparator = false;
			this._toolbarContainer.ViewID = EvteTo.CustomControls.ViewID.Home;
			this._toolbarContainer.ViewType = EvteTo.CustomControls.ViewType.Toolbar;
			this._toolbarContainer.VimContext = null;
			this.Controls.Add(this._toolbarContainer);

			this.Name = "InventoryView";
			resources.ApplyResources(this, "$this");
			this.Views.Add(this._toolbarContainer);
			this.ResumeLayout(false);

		}
	}
}
