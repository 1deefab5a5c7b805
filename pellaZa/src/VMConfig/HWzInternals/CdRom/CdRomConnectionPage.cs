/*
 * Wizard page where the user picks how the new CD/DVD device is backed: a host drive, an ISO image
 * or nothing. On load it tags the three radio buttons with backing options and binds them to the
 * CD-ROM builder's backing switch, so the choice flows straight into the builder. A change of
 * choice re-enables Next. Validation always passes, and the summary rows come from
 * CdRomSummaryBuilder writing into the wizard's list view.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using PageValidationResult = VpxClientCommon.WizardFramework.PageValidationResult;
using TocWizard = VpxClientCommon.WizardFramework.TocWizard;

namespace pellaZa.VMConfig.HWzInternals.CdRom
{
	internal class CdRomConnectionPage : CdRomBasePage
	{
 		public CdRomConnectionPage()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			LoadStrings();
			mPageContextID = "HelpBrowser_ADDHW_DVDCD";
		}

		public CdRomConnectionPage(TocWizard myBoss)
			: base(myBoss)
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			LoadStrings();
			mPageContextID = "HelpBrowser_ADDHW_DVDCD";
		}

		private void LoadStrings()
		{
			mTitle = PluginResource.HWz_CdRomConnectionPage_Title;
			mSubtitle = PluginResource.HWz_CdRomConnectionPage_SubTitle;
			mTocEntry = PluginResource.HWz_CdRomConnectionPage_TocEntry;
		}

		protected override void OnLoad(EventArgs e)
		{
            base.OnLoad(e);

            // use type as tag, so can clear all references before updating
            mRadioButtonPhysicalDrive.Tag  = VirtualCdRomBuilder.BackingOptions.DiskDrive;
            mRadioButtonIsoImage.Tag       = VirtualCdRomBuilder.BackingOptions.FileImage;
            mRadioButtonNone.Tag           = VirtualCdRomBuilder.BackingOptions.None;

            // map the radio button controls to the CdRom backing 
            GuiMediator.Bind(this.CdRom.BackingOptionSwitch, new RadioButton[]{
				mRadioButtonPhysicalDrive,
				mRadioButtonIsoImage,
				mRadioButtonNone,
			});

            // Subscribed on each load, and the handler only re-enables Next.
            this.CdRom.BackingOptionChanged += new EventHandler(OnBackingOptionChanged);
		}

		public override PageValidationResult ValidateData()
		{
            return PageValidationResult.Success;
		}

		public override void OnBack()
		{
			base.OnBack ();
		}

		public override void OnDevalidate()
		{
			base.OnDevalidate ();
		}

		/// <summary>
		/// Next is enabled unconditionally because any of the three backing choices is accepted,
		/// then focus moves to the first selectable control.
		/// </summary>
		public override void OnActivate()
		{
			EnableNextPageButton(true);
			SelectNextControl(this, true, true, true, true);
		}

		/// <summary>
		/// A fresh summary builder is made on each call and reads the current builder state into
		/// the given list.
		/// </summary>
		public override void AddSummaryItems(ListView list)
		{
			CdRomSummaryBuilder summary = new CdRomSummaryBuilder();
			summary.AttachDeviceBuilder(CdRom);
			summary.AttachSummaryWriter(new ListViewSummaryWriter(list));
			summary.BuildDeviceSummary();
		}

        private void OnBackingOptionChanged(object sender, EventArgs e)
        {
            EnableNextPageButton(true);
        }

		private Label staticPageTitle;
		private RadioButton mRadioButtonPhysicalDrive;
		private RadioButton mRadioButtonIsoImage;
		private RadioButton mRadioButtonNone;
		private Label staticLabelChoiceDrive;
		private Label staticLabelChoiceImage;
		private GroupBox staticGroupBoxChoice;

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CdRomConnectionPage));
			this.staticPageTitle = new System.Windows.Forms.Label();
			this.staticGroupBoxChoice = new System.Windows.Forms.GroupBox();
			this.staticLabelChoiceImage = new System.Windows.Forms.Label();
			this.staticLabelChoiceDrive = new System.Windows.Forms.Label();
			this.mRadioButtonNone = new System.Windows.Forms.RadioButton();
			this.mRadioButtonIsoImage = new System.Windows.Forms.RadioButton();
			this.mRadioButtonPhysicalDrive = new System.Windows.Forms.RadioButton();
			this.staticGroupBoxChoice.SuspendLayout();
			this.SuspendLayout();
			// 
			// staticPageTitle
			// 
			resources.ApplyResources(this.staticPageTitle, "staticPageTitle");
			this.staticPageTitle.Name = "staticPageTitle";
			// 
			// staticGroupBoxChoice
			// 
			this.staticGroupBoxChoice.Controls.Add(this.staticLabelChoiceImage);
			this.staticGroupBoxChoice.Controls.Add(this.staticLabelChoiceDrive);
			this.staticGroupBoxChoice.Controls.Add(this.mRadioButtonNone);
			this.staticGroupBoxChoice.Controls.Add(this.mRadioButtonIsoImage);
			this.staticGroupBoxChoice.Controls.Add(this.mRadioButtonPhysicalDrive);
			resources.ApplyResources(this.staticGroupBoxChoice, "staticGroupBoxChoice");
			this.staticGroupBoxChoice.Name = "staticGroupBoxChoice";
			this.staticGroupBoxChoice.TabStop = false;
			// 
			// staticLabelChoiceImage
			// 
			resources.ApplyResources(this.staticLabelChoiceImage, "staticLabelChoiceImage");
			this.staticLabelChoiceImage.Name = "staticLabelChoiceImage";
			// 
			// staticLabelChoiceDrive
			// 
			resources.ApplyResources(this.staticLabelChoiceDrive, "staticLabelChoiceDrive");
			this.staticLabelChoiceDrive.Name = "staticLabelChoiceDrive";
			// 
			// mRadioButtonNone
			// 
			resources.ApplyResources(this.mRadioButtonNone, "mRadioButtonNone");
			this.mRadioButtonNone.Name = "mRadioButtonNone";
			this.mRadioButtonNone.TabStop = true;
			this.mRadioButtonNone.UseVisualStyleBackColor = true;
			// 
			// mRadioButtonIsoImage
			// 
			resources.ApplyResources(this.mRadioButtonIsoImage, "mRadioButtonIsoImage");
			this.mRadioButtonIsoImage.Name = "mRadioButtonIsoImage";
			this.mRadioButtonIsoImage.TabStop = true;
			this.mRadioButtonIsoImage.UseVisualStyleBackColor = true;
			// 
			// mRadioButtonPhysicalDrive
			// 
			resources.ApplyResources(this.mRadioButtonPhysicalDrive, "mRadioButtonPhysicalDrive");
			this.mRadioButtonPhysicalDrive.Name = "mRadioButtonPhysicalDrive";
			this.mRadioButtonPhysicalDrive.TabStop = true;
			this.mRadioButtonPhysicalDrive.UseVisualStyleBackColor = true;
			// 
			// CdRomConnectionPage
			// 
			this.Controls.Add(this.staticGroupBoxChoice);
			this.Controls.Add(this.staticPageTitle);
			resources.ApplyResources(this, "$this");
			this.Name = "CdRomConnectionPage";
			this.staticGroupBoxChoice.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
