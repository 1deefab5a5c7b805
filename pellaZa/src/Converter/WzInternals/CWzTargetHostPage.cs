/*
 * Wizard page for choosing a target host from the inventory tree of the server that holds the
 * source VM. The constructor limits the tree to the datacenter, cluster and host flags.
 * OnPageInitialize builds the tree, wraps it in an adapter registered as a checker, and preselects
 * a host. The adapter is active only while the page is shown, and ValidateData stores the
 * selection in the model.
 */
using System;
using System.Windows.Forms;
using VpxClientCommon.WizardFramework;
using VirtualInfrastructure;
using pellaZa.Common.Controls;

namespace pellaZa.Converter.WzInternals
{
    internal partial class CWzTargetHostPage : CWzPageBase
    {
        #region Constructor:        
        /// <summary>Default constructor: The designer insists on having it</summary>
        public CWzTargetHostPage() {
            InitializeComponent();
        }
        /// <summary>Constructor with the wizard it belongs to as it required by base class</summary>
        public CWzTargetHostPage( ConvertWz owner ) : base( owner ) {
            InitializeComponent();

            mNavView.Serializable = false;

            // These values are assigned after InitializeComponent, so this flag set and the
            // TreeFilter style replace the designer's FoldersOnly filter and FullTree style.
            VpxClientCommon.TreeFilters f = VpxClientCommon.TreeFilters.Undefined
                                  | VpxClientCommon.TreeFilters.Dc
                                  | VpxClientCommon.TreeFilters.Cluster
                                  | VpxClientCommon.TreeFilters.Host;

            mNavView.ShowDomainSelector = false;
            mNavView.SelectionOnlyMode = true;
            mNavView.TreeStyle         = VpxClientCommon.TreeStyles.TreeFilter;
            mNavView.TreeFilter        = f;

            mTitle    = PluginResource.ConvWZ_TargetHost_Title;
            mSubtitle = PluginResource.ConvWZ_TargetHost_Subtitle;
            mTocEntry = PluginResource.ConvWZ_TargetHost_TocTitle;
        }
        #endregion Constructor:

        #region Protected Interface:
        protected override void OnPageInitialize() {

            mNavView.InitTree(((VmomiSupport.Service)((torveTia.InventoryTreeNode)Model.SourceVM).Owner.Service.VCService).Inventory.RootFolder);
            adapter = new NavViewAdapter2( mNavView, NavViewAdapterFlags.AllowHost | NavViewAdapterFlags.ComputeRes2Host );
            AddChecker(new CWzPageBase.NavViewAdapterChecker(adapter));

            // Select the first host we can find
            CWzUtils.SelectDefault(mNavView,
                delegate(VirtualInfrastructure.ManagedObject mo) { return (mo is Vmomi.ComputeResource && !(mo is Vmomi.ClusterComputeResource)) || (mo is Vmomi.HostSystem); });

            // The match above accepts any HostSystem and any ComputeResource except a
            // ClusterComputeResource, so a cluster never matches but a host inside it does.
            // Invalidate(true) also repaints child controls.
            mNavView.Invalidate(true);
        }
        protected override void OnPageShown() {
            adapter.Active = true;
        }
        public override void OnPageHidden() {
            adapter.Active = false;
        }
        public override VpxClientCommon.WizardFramework.PageValidationResult ValidateData() {

            // Casting through object compiles for any selection; a selection that is not a
            // HostSystem throws InvalidCastException here.
            Model.Host.ValidateAndSet((Vmomi.HostSystem)(object)(adapter.SelectedObject));
            return PageValidationResult.Success;;
        }
        #endregion Protected Interface:

        #region Helpers:
        private NavViewAdapter2 adapter;
        #endregion
    }
}
