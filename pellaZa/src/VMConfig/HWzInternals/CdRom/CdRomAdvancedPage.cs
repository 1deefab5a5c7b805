using System;
using System.ComponentModel;
using System.Windows.Forms;

using PageValidationResult = VpxClientCommon.WizardFramework.PageValidationResult;
using TocWizard = VpxClientCommon.WizardFramework.TocWizard;

namespace pellaZa.VMConfig.HWzInternals.CdRom
{
	internal class CdRomAdvancedPage : CdRomBasePage
	{
		public CdRomAdvancedPage()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			LoadStrings();
			mPageContextID = "HelpBrowser_ADDHW_DVDCD";
		}

		public CdRomAdvancedPage(TocWizard myBoss)
		: base(myBoss)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			LoadStrings();
			mPageContextID = "HelpBrowser_ADDHW_DVDCD";
		}

		private void LoadStrings()
		{
			mTitle = PluginResource.HWz_CdRomAdvancedPage_Title;
			mSubtitle = PluginResource.HWz_CdRomAdvancedPage_SubTitle;
			mTocEntry = PluginResource.HWz_CdRomAdvancedPage_TocEntry;
            mSummaryOption = string.Empty;
		}

        protected override void OnLoad(EventArgs e)
		{
            base.OnLoad(e);

            // CheckNodeAvailability runs before Attach so the node control sees current SCSI and
            // IDE availability.
            if (this.CdRom != null)
            {
                this.CdRom.CheckNodeAvailability();
                mVirtualDeviceNodes.Attach(this.CdRom);
                mVirtualDeviceNodes.EnableCdControls();
            }
		}

		/// <summary>
		/// Only the presence of a selection is checked; whether the node is already occupied is not
		/// checked here.
		/// </summary>
		private bool ValidateVirtualNode()
		{
			bool valid = false;
			if (null != this.CdRom)
			{
				object selected = this.CdRom.SelectedVirtualNode;
				if (selected != null)
				{
					valid = true;
				}
			}
			return valid;
		}

		// Require a selected virtual node before leaving the page
		public override PageValidationResult ValidateData()
		{
			// Keeps the user on this page until a SCSI or IDE node is selected.
			if (!ValidateVirtualNode())
				return PageValidationResult.Fail;

			return PageValidationResult.Success;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CdRomAdvancedPage));
			this.mVirtualDeviceNodes = new VirtualDeviceNodesControl();
			this.SuspendLayout();
			// 
			// mVirtualDeviceNodes
			// 
			resources.ApplyResources(this.mVirtualDeviceNodes, "mVirtualDeviceNodes");
			this.mVirtualDeviceNodes.Name = "mVirtualDeviceNodes";
			// 
			// CdRomAdvancedPage
			// 
			this.Controls.Add(this.mVirtualDeviceNodes);
			resources.ApplyResources(this, "$this");
			this.Name = "CdRomAdvancedPage";
			this.ResumeLayout(false);

		}
		#endregion

		private VirtualDeviceNodesControl mVirtualDeviceNodes;

		private IContainer components = null;
	}
}
