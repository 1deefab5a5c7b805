/*
 * Lets the user pick a raw disk for the virtual machine from a drop-down list. On load, the combo
 * box is bound through GuiMediator to the RawDevices of the page's device builder, and the
 * returned binder is kept in a field. The layout, font and prompt text are set directly in code
 * with fixed positions and sizes.
 */
using System;
using VpxClient.Common.ControlBinding;
using VpxClientCommon.WizardFramework;
using VpxClientCommon.Util;

namespace pellaZa.VMConfig.HWzInternals.HardDisk {
	/// <summary>
	/// The raw disk page is used to select or map a raw disk
	/// </summary>
	internal class HDSelectRawDiskPage : VirtualDiskBasePage {
		private IComboBoxBinder mRawDeviceBinder;
		private System.Windows.Forms.ComboBox mComboBoxSelectRawDisk;
		private System.Windows.Forms.Label staticLabelRawDisk;

		/// <summary>
		/// Initializes a new instance of the <see cref="HDSelectRawDiskPage"/> class.
		/// </summary>
		public HDSelectRawDiskPage() {
			InitializeComponent();
			LoadStrings();
		}

		/// <summary>
		/// Load nesscessry strings for wizard page.
		/// </summary>
		private void LoadStrings() {
			mTitle = PluginResource.HWz_VirtualDiskSelectRawDiskPage_Title;
			mSubtitle = PluginResource.HWz_VirtualDiskSelectRawDiskPage_SubTitle;
			mTocEntry = PluginResource.HWz_VirtualDiskSelectRawDiskPage_TocEntry;
			mSummaryOption = string.Empty;
		}

		/// <summary>
		/// Called when [load].
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected override void OnLoad(System.EventArgs e) {
			base.OnLoad(e);

			// The device builder is cast to VirtualDiskBuilder because RawDevices is read from
			// that type.
			VirtualDiskBuilder diskBuilder = GetDeviceBuilder() as VirtualDiskBuilder;
			mRawDeviceBinder = GuiMediator.Bind(diskBuilder.RawDevices, mComboBoxSelectRawDisk);
		}

		#region InitializeComponent

		private void InitializeComponent() {
			this.staticLabelRawDisk = new System.Windows.Forms.Label();
			this.mComboBoxSelectRawDisk = new System.Windows.Forms.ComboBox();
			this.SuspendLayout();
			// 
			// staticLabelRawDisk
			// 
			this.staticLabelRawDisk.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.staticLabelRawDisk.Location = new System.Drawing.Point(36, 30);
			this.staticLabelRawDisk.Name = "staticLabelRawDisk";
			this.staticLabelRawDisk.Size = new System.Drawing.Size(366, 33);
			this.staticLabelRawDisk.TabIndex = 0;
			this.staticLabelRawDisk.Text = "Please select an available raw disk for the virtual machine.";
			// 
			// mComboBoxSelectRawDisk
			// 
			this.mComboBoxSelectRawDisk.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.mComboBoxSelectRawDisk.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.mComboBoxSelectRawDisk.FormattingEnabled = true;
			this.mComboBoxSelectRawDisk.Location = new System.Drawing.Point(39, 66);
			this.mComboBoxSelectRawDisk.Name = "mComboBoxSelectRawDisk";
			this.mComboBoxSelectRawDisk.Size = new System.Drawing.Size(283, 21);
			this.mComboBoxSelectRawDisk.TabIndex = 1;
			// 
			// HDSelectRawDiskPage
			// 
			this.Controls.Add(this.mComboBoxSelectRawDisk);
			this.Controls.Add(this.staticLabelRawDisk);
			this.Name = "HDSelectRawDiskPage";
			this.Size = new System.Drawing.Size(440, 296);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
