/*
 * Hard-disk wizard page where the user picks the virtual device node for the disk; both the Next
 * button and page validation depend on the disk builder having a selected node.
 */
using VpxClientCommon.WizardFramework;
using VpxClientCommon.Util;

using VirtualInfrastructure;

namespace pellaZa.VMConfig.HWzInternals.HardDisk
{
    internal class HDAdvancedOptionsPage : VirtualDiskBasePage
    {
        private VirtualDeviceNodesControl mVirtualDeviceNodes;
        public HDAdvancedOptionsPage()
        {
            InitializeComponent();
            LoadStrings();
        }
        private System.Windows.Forms.Label mStaticPageTitle;
        private void LoadStrings()
        {
            mTitle      = PluginResource.HWz_VirtualDiskAdvancedPage_Title;
            mSubtitle   = PluginResource.HWz_VirtualDiskAdvancedPage_SubTitle;
            mTocEntry   = PluginResource.HWz_VirtualDiskAdvancedPage_TocEntry;
            mSummaryOption = string.Empty;
        }

         /// <summary>
         /// Next is disabled while node availability is refreshed and the node control is bound to
         /// the disk builder. After base activation runs, Next is enabled again only if a node is
         /// selected.
         /// </summary>
         public override void OnActivate()
        {
            this.EnableNextPageButton(false);
            this.DiskBuilder.CheckNodeAvailability();
            mVirtualDeviceNodes.Attach(this.DiskBuilder);
            mVirtualDeviceNodes.EnableDiskControls(null);
            base.OnActivate();
            this.EnableNextPageButton(ValidateVirtualNode());
        }
        public override PageValidationResult ValidateData()
        {
            if (ValidateVirtualNode() == false)
            {
                return PageValidationResult.Fail;
            }
            return PageValidationResult.Success;
        }
        /// <summary>
        /// False when there is no disk builder or when its SelectedVirtualNode is null.
        /// </summary>
        private bool ValidateVirtualNode()
        {
            bool validated = false;
            if (this.DiskBuilder != null)
            {
                object node = DiskBuilder.SelectedVirtualNode;
                if (node != null)
                    validated = true;
            }
            return validated;
        }
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager tmp =
                new System.ComponentModel.ComponentResourceManager(typeof(HDAdvancedOptionsPage));
            this.mStaticPageTitle = new System.Windows.Forms.Label();
            this.mVirtualDeviceNodes = new VirtualDeviceNodesControl();

            this.SuspendLayout();

            tmp.ApplyResources(this.mStaticPageTitle, "mStaticPageTitle");
            this.mStaticPageTitle.Name = "mStaticPageTitle";
            tmp.ApplyResources(this.mVirtualDeviceNodes, "mVirtualDeviceNodes");
            this.mVirtualDeviceNodes.Name = "mVirtualDeviceNodes";
            this.Controls.Add(this.mVirtualDeviceNodes);
            this.Controls.Add(this.mStaticPageTitle);

            tmp.ApplyResources(this, "$this");
            this.Name = "HDAdvancedOptionsPage";

            this.ResumeLayout(false);
        }
    }
}
