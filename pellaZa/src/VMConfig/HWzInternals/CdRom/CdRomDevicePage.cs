/*
 * Drives the wizard step where the user picks a host CD/DVD drive for a virtual CD-ROM. On load,
 * the builder's host drive list is bound to the drive combo box, and both selection changes and
 * page activation then decide whether Next is allowed. Next is enabled only once the builder holds
 * a non-empty drive name; validation itself always succeeds and the page adds no summary rows.
 * Each time the combo's dropdown opens, it widens to fit its longest entry.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;

using System.Windows.Forms;
using VpxClientCommon.WizardFramework;
using pellaZa.VMConfig.HWzInternals;
using static torveTia.Logger;

using VpxClient.Common.ControlBinding;

namespace pellaZa.VMConfig.HWzInternals.CdRom
{
    internal class CdRomDevicePage : HWzBasePage
    {
        /// <summary>
        /// Binding returned by GuiMediator.Bind that links the builder's HostCdromDrives to
        /// mComboBoxDrives; kept for the page's lifetime.
        /// </summary>
        private IComboBoxBinder mDiskDrivesBinder;

        private System.Windows.Forms.GroupBox staticGroupBoxDeviceLocation;
        private System.Windows.Forms.GroupBox staticGroupBoxConnection;

        private System.Windows.Forms.ComboBox mComboBoxDrives;
        private System.Windows.Forms.Label staticLabelDrive;


        private System.Windows.Forms.Label staticLabelLocation;
        private System.Windows.Forms.Label staticLabelHostLocation;



        private Container components = null;

        public CdRomDevicePage()
        {
            InitializeComponent();
        }

        public CdRomDevicePage(TocWizard myBoss)
            : base(myBoss)
        {
            InitializeComponent();
            LoadStrings();
            mPageContextID = "HelpBrowser_ADDHW_DVDCD";
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
        }

        #region Properties
        private VirtualCdRomBuilder CdRom
        {
            get
            {
                // A direct cast: a builder of another type throws InvalidCastException here, while
                // a null builder comes back as null.
                return (VirtualCdRomBuilder)GetDeviceBuilder();
            }
        }
        #endregion //Properties

        #region Implementation
        private void LoadStrings()
        {
            mTitle = PluginResource.HWz_CdRomDevicePage_Title;
            mSubtitle = PluginResource.HWz_CdRomDevicePage_SubTitle;
            mTocEntry = PluginResource.HWz_CdRomDevicePage_TocEntry;
            // An empty summary option, matching the empty AddSummaryItems.
            mSummaryOption = string.Empty;
        }
        #endregion // Implementation
        #region Overrides
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            GetDeviceBuilder();

            //Bind data to the controls
            mDiskDrivesBinder = this.GuiMediator.Bind(this.CdRom.HostCdromDrives, this.mComboBoxDrives);
            // After the binder, so that the drive picked is stored when the page reads it.
            this.mComboBoxDrives.SelectedIndexChanged += new System.EventHandler(this.mComboBoxDrives_SelectedIndexChanged);

        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CdRomDevicePage));
            this.staticGroupBoxDeviceLocation = new System.Windows.Forms.GroupBox();
            this.staticLabelHostLocation = new System.Windows.Forms.Label();
            this.staticLabelLocation = new System.Windows.Forms.Label();
            this.staticGroupBoxConnection = new System.Windows.Forms.GroupBox();
            this.mComboBoxDrives = new System.Windows.Forms.ComboBox();
            this.staticLabelDrive = new System.Windows.Forms.Label();
            this.staticGroupBoxDeviceLocation.SuspendLayout();
            this.staticGroupBoxConnection.SuspendLayout();
            this.SuspendLayout();
            // 
            // staticGroupBoxDeviceLocation
            // 
            this.staticGroupBoxDeviceLocation.Controls.Add(this.staticLabelHostLocation);
            this.staticGroupBoxDeviceLocation.Controls.Add(this.staticLabelLocation);
            resources.ApplyResources(this.staticGroupBoxDeviceLocation, "staticGroupBoxDeviceLocation");
            this.staticGroupBoxDeviceLocation.Name = "staticGroupBoxDeviceLocation";
            this.staticGroupBoxDeviceLocation.TabStop = false;
            // 
            // staticLabelHostLocation
            // 
            resources.ApplyResources(this.staticLabelHostLocation, "staticLabelHostLocation");
            this.staticLabelHostLocation.Name = "staticLabelHostLocation";
            // 
            // staticLabelLocation
            // 
            resources.ApplyResources(this.staticLabelLocation, "staticLabelLocation");
            this.staticLabelLocation.Name = "staticLabelLocation";
            // 
            // staticGroupBoxConnection
            // 
            this.staticGroupBoxConnection.Controls.Add(this.mComboBoxDrives);
            this.staticGroupBoxConnection.Controls.Add(this.staticLabelDrive);
            resources.ApplyResources(this.staticGroupBoxConnection, "staticGroupBoxConnection");
            this.staticGroupBoxConnection.Name = "staticGroupBoxConnection";
            this.staticGroupBoxConnection.TabStop = false;
            // 
            // mComboBoxDrives
            // 
            resources.ApplyResources(this.mComboBoxDrives, "mComboBoxDrives");
            this.mComboBoxDrives.Name = "mComboBoxDrives";
            this.mComboBoxDrives.DropDown += new System.EventHandler(this.AdjustDropdownWidth);
            // 
            // staticLabelDrive
            // 
            resources.ApplyResources(this.staticLabelDrive, "staticLabelDrive");
            this.staticLabelDrive.Name = "staticLabelDrive";
            // 
            // CdRomDevicePage
            // 
            this.Controls.Add(this.staticGroupBoxConnection);
            this.Controls.Add(this.staticGroupBoxDeviceLocation);
            resources.ApplyResources(this, "$this");
            this.Name = "CdRomDevicePage";
            this.staticGroupBoxDeviceLocation.ResumeLayout(false);
            this.staticGroupBoxConnection.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion



        /// <summary>
        /// Always succeeds; a missing drive is blocked by keeping Next disabled instead.
        /// </summary>
        public override PageValidationResult ValidateData()
        {
            return PageValidationResult.Success;
        }

        public override void OnBack()
        {
            base.OnBack();
        }


        public override void OnDevalidate()
        {
            base.OnDevalidate();
        }

        public override void OnActivate()
        {
            if (this.CdRom != null)
            {
                this.UpdateNextPageButton();
            }
            base.OnActivate();
        }

        private void UpdateNextPageButton()
        {
            // Both null and "" count as no drive, e.g. DriveName "" disables Next while any named
            // drive enables it.
            this.EnableNextPageButton(this.CdRom != null && this.CdRom.DriveName != null &&
                this.CdRom.DriveName != "");
        }

        public override void AddSummaryItems(ListView list)
        {
        }

        private void mComboBoxDrives_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Re-checks Next after each selection, reading DriveName from the builder rather than
            // from the combo text.
            if (this.CdRom != null)
            {
                this.UpdateNextPageButton();
            }
        }

        private void AdjustDropdownWidth(object sender, EventArgs e)
        {
            using (Graphics g = this.mComboBoxDrives.CreateGraphics())
            {
                try
                {
                    Font f = mComboBoxDrives.Font;
                    // Starting from the current width means the dropdown only grows: with width
                    // 121 and items measuring 90 and 200 pixels, it becomes 200.
                    int maxWidth = this.mComboBoxDrives.DropDownWidth;
                    string s;

                    foreach (object item in this.mComboBoxDrives.Items)
                    {
                        s = item.ToString();
                        // MeasureString returns a float, which the cast truncates, e.g. 199.7
                        // becomes 199.
                        maxWidth = Math.Max(maxWidth, (int)g.MeasureString(s, f).Width);
                    }

                    mComboBoxDrives.DropDownWidth = maxWidth;
                }
                catch (Exception ex)
                {
                    // A measuring failure is only traced, leaving the dropdown width unchanged.
                    Log.Trace(ex, "Exception while measuring dropdown on cdrom device page");
                }
            }
        }
    }

}
