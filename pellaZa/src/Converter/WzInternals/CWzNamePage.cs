/*
 * Wizard page where the user types a name for the converted VM and picks a folder for it in the
 * inventory that holds the source VM. The constructor sets the tree to selection only and sets the
 * page strings. OnPageInitialize loads the current name, builds the tree and its adapter, and
 * preselects a datacenter. The adapter is active only while the page is visible, and ValidateData
 * hands the name and the folder to the model together.
 */
using System;
using System.Windows.Forms;
using VpxClientCommon.WizardFramework;
using VpxClientCommon.Util;
using VirtualInfrastructure;
using pellaZa.Converter;
using pellaZa.Common.WizardModel;
using pellaZa.Common.Controls;

namespace pellaZa.Converter.WzInternals
{
    internal partial class CWzNamePage : CWzPageBase
    {
        #region Constructor:        
        /// <summary>Default constructor: The designer insists on having it</summary>
        public CWzNamePage() {
            InitializeComponent();
        }
        /// <summary>Constructor with the wizard it belongs to as it required by base class</summary>
        public CWzNamePage( ConvertWz owner ) : base( owner ) {
            InitializeComponent();

            // These settings run after InitializeComponent, so they replace the designer's values,
            // such as its FullTree style and FoldersOnly filter.
            mNavView.Serializable = false;

            mNavView.ShowDomainSelector = false;
            mNavView.SelectionOnlyMode = true;
            mNavView.TreeStyle         = VpxClientCommon.TreeStyles.FoldersOnly;
            mNavView.TreeFilter        = VpxClientCommon.TreeFilters.HostAndUp;

            mTitle    = PluginResource.ConvWZ_Name_Title;
            mSubtitle = PluginResource.ConvWZ_Name_Subtitle;
            mTocEntry = PluginResource.ConvWZ_Name_TocTitle;
        }
        #endregion Constructor:

        #region Protected Interface:

        protected override void OnPageInitialize() {
            tbName.MaxLength = Model.NameMaxLength;
            tbName.Text = Model.NameAndLoc.Value.Name;
            SetMandatoryField( tbName );

            // The casts assume the source VM is an InventoryTreeNode whose owner service's
            // VCService is a VmomiSupport.Service; any other type throws InvalidCastException.
            mNavView.InitTree(((VmomiSupport.Service)((torveTia.InventoryTreeNode)Model.SourceVM).Owner.Service.VCService).Inventory.RootFolder);
            adapter = new NavViewAdapter2( mNavView, NavViewAdapterFlags.AllowVMFolder | NavViewAdapterFlags.Datacenter2VMFolder );

            AddChecker( new CWzPageBase.NavViewAdapterChecker( adapter ) );

            CWzUtils.SelectDefault( mNavView, delegate( VirtualInfrastructure.ManagedObject mo ) { return mo is Vmomi.Datacenter; } );
        }

        protected override void OnPageShown() {
            this.ActiveControl = tbName;
            adapter.Active     = true;
        }
        public override void OnPageHidden() {
            adapter.Active = false;
        }

        public override VpxClientCommon.WizardFramework.PageValidationResult ValidateData() {

            // Casting through object lets the compiler accept the adapter's selection as a Folder,
            // and a selection that is not a folder throws at run time. If the model rejects the
            // pair, its error is shown and focus returns to the name box.
            var res = Model.NameAndLoc.ValidateAndSet( new CWzViewModel.NameAndLocSpec( tbName.Text, (Vmomi.Folder)(object)( adapter.SelectedObject ) ) );
            if ( false == res ) {
                VpxClientCommon.Util.Dialogs.ShowError( res.ErrorMessage, PluginResource.Common_Util_Error );
                this.ActiveControl = tbName;
                return PageValidationResult.Fail;
            }

            return PageValidationResult.Success;
        }
        #endregion Protected Interface:

        #region Helpers:

        /// <summary>
        /// Created in OnPageInitialize; the show, hide and validate handlers all use it, so
        /// initialization must come before them.
        /// </summary>
        private NavViewAdapter2                  adapter;
        
        #endregion Helpers:
    }
}
