using System;
using System.Windows.Forms;
using VpxClientCommon.WizardFramework;
using VpxClient.Common.ControlBinding;
using VpxClientCommon.Util;
using static Vmomi.Host.DatastoreBrowser;
using Vmomi.Vm.Device;
using FileInfo = Vmomi.Host.DatastoreBrowser.FileInfo;
using FolderQuery = Vmomi.Host.DatastoreBrowser.FolderQuery;
using QueryArray = Vmomi.Host.DatastoreBrowser.QueryArray;
using VmDiskInfo = Vmomi.Host.DatastoreBrowser.VmDiskInfo;
using VmDiskQuery = Vmomi.Host.DatastoreBrowser.VmDiskQuery;

namespace pellaZa.VMConfig.HWzInternals.HardDisk {
	/// <summary>
	/// The wizard page is responsible for selecting existing virtual disk.
	/// </summary>
	internal class HDSelectExistingDiskPage : VirtualDiskBasePage {
		private System.Windows.Forms.TextBox mTextBoxDiskFilePath;
		private System.Windows.Forms.GroupBox mGroupBoxDiskFilePath;

		/// <summary>
		/// Set to true when the virtual disk file path is fetched using datastore browser.
		/// </summary>
		private bool mFileFromDatastoreBrowser = false;

		/// <summary>
		/// Holds the Virtual disk related information.
		/// </summary>
		private VmDiskInfo mVmDiskInfo = null;

		/// <summary>
		/// Holds the controller type mapped to selected hard disk.
		/// </summary>
		private System.Type mControllerType = null;

		/// <summary>
		/// Initializes a new instance of the <see cref="HDSelectExistingDiskPage"/> class.
		/// </summary>
		public HDSelectExistingDiskPage() {
			InitializeComponent();
			LoadStrings();
		}

		/// <summary>
		/// Load nesscessry strings for wizard page.
		/// </summary>
		private void LoadStrings() {
			mTitle = PluginResource.HWz_VirtualDiskSelectExistingPage_Title;
			mSubtitle = PluginResource.HWz_VirtualDiskSelectExistingPage_SubTitle;
			mTocEntry = PluginResource.HWz_VirtualDiskSelectExistingPage_TocEntry;
			mSummaryOption = string.Empty;
		}

		/// <summary>
		/// Called when [load].
		/// </summary>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		protected override void OnLoad(System.EventArgs e) {
			base.OnLoad(e);

			if (null != DiskBuilder) {
				DiskBuilder.CheckNodeAvailability();
				// Restores a path entered earlier only when one was stored, so an empty stored
				// path leaves the box as designed.
				if (string.Empty.Equals(DiskBuilder.VmDiskInfoPath) == false) {
					mTextBoxDiskFilePath.Text = DiskBuilder.VmDiskInfoPath;
				}
			}
		}

		public override PageValidationResult ValidateData() {
			// Next stays disabled unless the checks below pass; an empty or whitespace path keeps
			// the user on the page.
			EnableNextPageButton(false);

			if (string.Empty == mTextBoxDiskFilePath.Text.Trim() || false == ValidateVirtualDiskSelection()) {
				return PageValidationResult.Fail;
			}
			EnableNextPageButton(true);
			return PageValidationResult.Success;
		}

		private void DisplayValidationFailed() {
			Dialogs.ShowError(PluginResource.HWz_HardDisk_HDSelectExistingDiskPage_PathValidationFailed, PluginResource.HWz_HardDisk_HDSelectExistingDiskPage_VirtualDiskPathValidation);
		}

		private bool ValidateVirtualDiskSelection() {
			bool isValid = false;

			// A path typed by hand must be checked; one taken from the datastore browser is
			// accepted as is.
			if (mFileFromDatastoreBrowser == false) {
				if (IsFilePathCorrect()) {
					isValid = true;
				}
			} else {
				isValid = true;
			}

			if (isValid) {
				// Only a valid choice is written to the builder, and the stored path is trimmed.
				DiskBuilder.VmDiskInfo = mVmDiskInfo;
				DiskBuilder.VmDiskInfoPath = mTextBoxDiskFilePath.Text.Trim();

				// With no disk info, as when the privilege check is skipped, the cached controller
				// type keeps its earlier value.
				if (null != mVmDiskInfo) {
					// Populate the controller type mapped to the selected hard disk.
					// Get the controller type from datastore browser 
					mControllerType = mVmDiskInfo.ControllerType;
				}

			} else {
				DisplayValidationFailed();
			}

			return isValid;
		}

		private bool IsFilePathCorrect() {
			if (null != DiskBuilder) {
				//When we have no permissions to browse 
				if (!GetBrowseDatastoreAvailable()) {
					// Do the minimal validation if we don't have browsedatastore privilege
					return true;
				}
				string path = mTextBoxDiskFilePath.Text.Trim();
				QueryArray vmDiskQueryArray = BuildVmDiskQuery();

				FileInfo targetInfo;
				bool result = DiskBuilder.DatastoreBrowserUI.CheckFileExists(path, out targetInfo, vmDiskQueryArray);

				// A found file that is not a virtual disk fails validation; a virtual disk that
				// was not found clears any earlier disk info.
				if (targetInfo is VmDiskInfo) {
					if (result) {
						mVmDiskInfo = targetInfo as VmDiskInfo;
					} else {
						mVmDiskInfo = null;
					}
				} else {
					result = false;
				}

				return result;
			}

			// No disk builder means the path cannot be validated.
			return false;
		}

		/// <summary>
		/// Gets the browse datastore privilege
		/// </summary>
		/// <returns></returns>
		private bool GetBrowseDatastoreAvailable() {
			if (null != GetDeviceBuilder() as VirtualDiskBuilder) {
				VirtualDiskBuilder diskBuilder = GetDeviceBuilder() as VirtualDiskBuilder;
				if (null != diskBuilder.DatastoreBrowserUI && diskBuilder.DatastoreBrowserUI.BrowsePrivilege) {
					//User has browse datastore privilege
					return true;

				}
				return false;
			}
			return false;
		}

		private QueryArray BuildVmDiskQuery() {
			QueryArray queryArray = new QueryArray();
			VmDiskQuery vmDiskQuery = VmDiskQuery.NewInstance();

			// Asks the datastore for hardware version, disk type, capacity and controller type so
			// the disk info carries them.
			vmDiskQuery.Details_ = VmDiskQuery.Details.NewInstance();
			vmDiskQuery.Details_.HardwareVersion = true;
			vmDiskQuery.Details_.DiskType = true;
			vmDiskQuery.Details_.CapacityKb = true;
			vmDiskQuery.Details_.ControllerType = true;

			queryArray.Append(vmDiskQuery);

			return queryArray;
		}

		/// <summary>
		/// Called when [activate].
		/// </summary>
		public override void OnActivate() {
			base.OnActivate();

			// Puts back the cached controller type when the builder's disk info has lost it, and
			// only then.
			if (null != DiskBuilder.VmDiskInfo && null == DiskBuilder.VmDiskInfo.ControllerType 
				&& null != mControllerType) {
				//Check if mControllerType is not set from brawse datasore opton.
				DiskBuilder.VmDiskInfo.ControllerType = mControllerType;
			}

			// Next is enabled only while the box holds more than whitespace; the full check runs
			// in ValidateData.
			EnableNextPageButton(string.Empty != mTextBoxDiskFilePath.Text.Trim());
		}

		#region InitializeComponent

		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HDSelectExistingDiskPage));
			this.mGroupBoxDiskFilePath = new System.Windows.Forms.GroupBox();
			this.mTextBoxDiskFilePath = new System.Windows.Forms.TextBox();
			this.mGroupBoxDiskFilePath.SuspendLayout();
			this.SuspendLayout();
			// 
			// mGroupBoxDiskFilePath
			// 
			this.mGroupBoxDiskFilePath.Controls.Add(this.mTextBoxDiskFilePath);
			resources.ApplyResources(this.mGroupBoxDiskFilePath, "mGroupBoxDiskFilePath");
			this.mGroupBoxDiskFilePath.Name = "mGroupBoxDiskFilePath";
			this.mGroupBoxDiskFilePath.TabStop = false;
			// 
			// mTextBoxDiskFilePath
			// 
			resources.ApplyResources(this.mTextBoxDiskFilePath, "mTextBoxDiskFilePath");
			this.mTextBoxDiskFilePath.Name = "mTextBoxDiskFilePath";
			this.mTextBoxDiskFilePath.TextChanged += new System.EventHandler(this.mTextBoxDiskFilePath_TextChanged);
			// 
			// HDSelectExistingDiskPage
			// 
			this.Controls.Add(this.mGroupBoxDiskFilePath);
			resources.ApplyResources(this, "$this");
			this.Name = "HDSelectExistingDiskPage";
			this.mGroupBoxDiskFilePath.ResumeLayout(false);
			this.mGroupBoxDiskFilePath.PerformLayout();
			this.ResumeLayout(false);

		}

		private void mTextBoxDiskFilePath_TextChanged(object sender, System.EventArgs e) {
			EnableNextPageButton(string.Empty != mTextBoxDiskFilePath.Text.Trim());
		}

		#endregion
	}
}
