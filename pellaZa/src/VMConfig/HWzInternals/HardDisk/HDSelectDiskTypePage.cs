/*
 * Lets the user choose how a hard disk is backed: a new disk, an existing disk or a raw device. On
 * load, each of the three radio buttons is tagged with its CreateDiskOptions value. When a disk
 * builder exists, the buttons are then bound through GuiMediator to the builder's
 * BackingOptionSwitch, and its BackingOptionChanged event re-enables Next. The page checks nothing
 * before moving on. Its summary comes from a VirtualDiskSummaryBuilder that reads the page's
 * device builder.
 */
using System;
using System.Windows.Forms;
using VpxClientCommon.WizardFramework;
using VpxClientCommon.Util;
using VpxClient.Common.ControlBinding;

namespace pellaZa.VMConfig.HWzInternals.HardDisk {
	/// <summary>
	/// The page is responsible for selecting virtual disk
	/// </summary>
	internal class HDSelectDiskTypePage : VirtualDiskBasePage {
		private System.Windows.Forms.Label staticSelectDiskType;
		private System.Windows.Forms.GroupBox staticGroupBoxDisk;
		private System.Windows.Forms.RadioButton mRadioButtonNewDisk;
		private System.Windows.Forms.RadioButton mRadioButtonExisting;
		private System.Windows.Forms.Label staticLabelExistingDisk;
		private System.Windows.Forms.RadioButton mRadioButtonRaw;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label staticLabelPageTitle;

		public HDSelectDiskTypePage() {
			InitializeComponent();
			LoadStrings();
		}

		/// <summary>
		/// Load nesscessry strings for wizard page.
		/// </summary>
		private void LoadStrings() {
			mTitle = PluginResource.HWz_VirtualDiskTypePage_Title;
			mSubtitle = string.Empty;
			mTocEntry = PluginResource.HWz_VirtualDiskTypePage_TocEntry;
			mSummaryOption = string.Empty;
		}

		/// <summary>
		/// Called when [load].
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected override void OnLoad(System.EventArgs e) {
			base.OnLoad(e);
			// The tags are assigned before the Bind call below, so each button already carries its
			// option when it is handed to the binder.
			mRadioButtonExisting.Tag = VirtualDiskBuilder.CreateDiskOptions.ReuseDisk;
			mRadioButtonNewDisk.Tag = VirtualDiskBuilder.CreateDiskOptions.CreateDisk;
			mRadioButtonRaw.Tag = VirtualDiskBuilder.CreateDiskOptions.RawDevice;

			// Without a builder, the buttons stay unbound and no change handler is attached.
			if (null != DiskBuilder) {
				GuiMediator.Bind(DiskBuilder.BackingOptionSwitch, new RadioButton[] { mRadioButtonNewDisk, mRadioButtonExisting, mRadioButtonRaw });
				DiskBuilder.BackingOptionChanged += OnBackingOptionChanged;
			}
		}

		private void OnBackingOptionChanged(object sender, System.EventArgs e) {
			// Next is re-enabled whichever option was picked.
			EnableNextPageButton(true);
		}

		public override PageValidationResult ValidateData() {
			return PageValidationResult.Success;
		}

		/// <summary>
		/// Called when [back].
		/// </summary>
		public override void OnBack() {
			base.OnBack();
		}

		/// <summary>
		/// Devalidates this instance.
		/// </summary>
		public override void OnDevalidate() {
			base.OnDevalidate();
		}

		/// <summary>
		/// Called when [activate].
		/// </summary>
		public override void OnActivate() {
			EnableNextPageButton(true);
			// Starting from the page itself and moving forward through tab stops, with nesting and
			// wrap-around on, this puts focus on the first tab-stop control.
			SelectNextControl(this, true, true, true, true);
		}

		public override void AddSummaryItems(ListView list) {
			// A null list gets no summary, and nothing is thrown.
			if (null != list) {
				ListViewSummaryWriter writer = new ListViewSummaryWriter(list);
				VirtualDiskSummaryBuilder summaryBuilder = new VirtualDiskSummaryBuilder();
				summaryBuilder.AttachDeviceBuilder(GetDeviceBuilder());
				summaryBuilder.AttachSummaryWriter(writer);
				summaryBuilder.BuildDeviceSummary();
			}
		}

		#region InitializeComponent

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HDSelectDiskTypePage));
			this.staticLabelPageTitle = new System.Windows.Forms.Label();
			this.staticSelectDiskType = new System.Windows.Forms.Label();
			this.staticGroupBoxDisk = new System.Windows.Forms.GroupBox();
			this.label1 = new System.Windows.Forms.Label();
			this.mRadioButtonRaw = new System.Windows.Forms.RadioButton();
			this.staticLabelExistingDisk = new System.Windows.Forms.Label();
			this.mRadioButtonExisting = new System.Windows.Forms.RadioButton();
			this.mRadioButtonNewDisk = new System.Windows.Forms.RadioButton();
			this.staticGroupBoxDisk.SuspendLayout();
			this.SuspendLayout();
			// 
			// staticLabelPageTitle
			// 
			resources.ApplyResources(this.staticLabelPageTitle, "staticLabelPageTitle");
			this.staticLabelPageTitle.Name = "staticLabelPageTitle";
			// 
			// staticSelectDiskType
			// 
			resources.ApplyResources(this.staticSelectDiskType, "staticSelectDiskType");
			this.staticSelectDiskType.Name = "staticSelectDiskType";
			// 
			// staticGroupBoxDisk
			// 
			this.staticGroupBoxDisk.Controls.Add(this.label1);
			this.staticGroupBoxDisk.Controls.Add(this.mRadioButtonRaw);
			this.staticGroupBoxDisk.Controls.Add(this.staticLabelExistingDisk);
			this.staticGroupBoxDisk.Controls.Add(this.mRadioButtonExisting);
			this.staticGroupBoxDisk.Controls.Add(this.mRadioButtonNewDisk);
			resources.ApplyResources(this.staticGroupBoxDisk, "staticGroupBoxDisk");
			this.staticGroupBoxDisk.Name = "staticGroupBoxDisk";
			this.staticGroupBoxDisk.TabStop = false;
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// mRadioButtonRaw
			// 
			resources.ApplyResources(this.mRadioButtonRaw, "mRadioButtonRaw");
			this.mRadioButtonRaw.Name = "mRadioButtonRaw";
			this.mRadioButtonRaw.TabStop = true;
			this.mRadioButtonRaw.UseVisualStyleBackColor = true;
			// 
			// staticLabelExistingDisk
			// 
			resources.ApplyResources(this.staticLabelExistingDisk, "staticLabelExistingDisk");
			this.staticLabelExistingDisk.Name = "staticLabelExistingDisk";
			// 
			// mRadioButtonExisting
			// 
			resources.ApplyResources(this.mRadioButtonExisting, "mRadioButtonExisting");
			this.mRadioButtonExisting.Name = "mRadioButtonExisting";
			this.mRadioButtonExisting.UseVisualStyleBackColor = true;
			// 
			// mRadioButtonNewDisk
			// 
			resources.ApplyResources(this.mRadioButtonNewDisk, "mRadioButtonNewDisk");
			this.mRadioButtonNewDisk.Name = "mRadioButtonNewDisk";
			this.mRadioButtonNewDisk.UseVisualStyleBackColor = true;
			// 
			// HDSelectDiskTypePage
			// 
			this.Controls.Add(this.staticGroupBoxDisk);
			this.Controls.Add(this.staticSelectDiskType);
			this.Controls.Add(this.staticLabelPageTitle);
			resources.ApplyResources(this, "$this");
			this.Name = "HDSelectDiskTypePage";
			this.staticGroupBoxDisk.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

	}
}
