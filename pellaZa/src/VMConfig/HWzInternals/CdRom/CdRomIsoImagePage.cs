/*
 * Drives the wizard step for backing a virtual CD-ROM with an ISO image file, using the typed
 * CdRom accessor inherited from CdRomBasePage. Each edit of the path text box writes the text
 * straight into the builder's IsoImageFile and toggles Next on whether it is empty. Activation
 * re-derives the Next state from the builder, so the button reflects a path set earlier even
 * without fresh typing. Validation always succeeds and no summary rows are added, so an empty path
 * is stopped only by the disabled Next button.
 */
using System.ComponentModel;
using System.Windows.Forms;
using VpxClientCommon.WizardFramework;


namespace pellaZa.VMConfig.HWzInternals.CdRom
{
    internal class CdRomIsoImagePage : CdRomBasePage
    {
        private System.Windows.Forms.GroupBox staticGroupBoxIsoImage;
        private System.Windows.Forms.TextBox mTextBoxIsoImage;
        private System.Windows.Forms.Label staticLabelImagePath;
        private System.Windows.Forms.Label staticLabelPageTitle;

        /// <summary>
        /// Holds designer components; released only when disposing is true.
        /// </summary>
        private Container components = null;

        public CdRomIsoImagePage()
        {
            InitializeComponent();
        }

        public CdRomIsoImagePage(TocWizard myBoss )
            : base(myBoss )
        {
            InitializeComponent();
            LoadStrings();
            // Same help context as the drive selection page.
            mPageContextID = "HelpBrowser_ADDHW_DVDCD";
        }

        #region Overrides
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
        }
        #endregion

        #region Implementation
        private void LoadStrings()
        {
            mTitle = PluginResource.HWz_CdRomIsoImagePage_Title;
            mSubtitle = PluginResource.HWz_CdRomIsoImagePage_SubTitle;
            // Unlike the drive page, mSummaryOption is not set here.
            mTocEntry = PluginResource.HWz_CdRomIsoImagePage_TocEntry;
        }
        #endregion // Implementation

        /// <summary>
        /// Always succeeds; the path is not checked for existence or format here.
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
            base.OnActivate();
            // Runs after base.OnActivate and, unlike the text handler, does not null-check CdRom,
            // so activation expects the builder to be a VirtualCdRomBuilder; both null and
            // zero-length paths keep Next disabled.
            this.EnableNextPageButton(this.CdRom.IsoImageFile != null &&
                0 != this.CdRom.IsoImageFile.Length);
        }

        public override void AddSummaryItems(ListView list)
        {
        }

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent ()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (CdRomIsoImagePage));
            this.staticLabelPageTitle = new System.Windows.Forms.Label ();
            this.staticGroupBoxIsoImage = new System.Windows.Forms.GroupBox ();
            this.staticLabelImagePath = new System.Windows.Forms.Label ();
            this.mTextBoxIsoImage = new System.Windows.Forms.TextBox ();
            this.staticGroupBoxIsoImage.SuspendLayout ();
            this.SuspendLayout ();
            // 
            // staticLabelPageTitle
            // 
            resources.ApplyResources (this.staticLabelPageTitle, "staticLabelPageTitle");
            this.staticLabelPageTitle.Name = "staticLabelPageTitle";
            // 
            // staticGroupBoxIsoImage
            // 
            this.staticGroupBoxIsoImage.Controls.Add (this.staticLabelImagePath);
            this.staticGroupBoxIsoImage.Controls.Add (this.mTextBoxIsoImage);
            resources.ApplyResources (this.staticGroupBoxIsoImage, "staticGroupBoxIsoImage");
            this.staticGroupBoxIsoImage.Name = "staticGroupBoxIsoImage";
            this.staticGroupBoxIsoImage.TabStop = false;
            // 
            // staticLabelImagePath
            // 
            resources.ApplyResources (this.staticLabelImagePath, "staticLabelImagePath");
            this.staticLabelImagePath.Name = "staticLabelImagePath";
            // 
            // mTextBoxIsoImage
            // 
            resources.ApplyResources (this.mTextBoxIsoImage, "mTextBoxIsoImage");
            this.mTextBoxIsoImage.Name = "mTextBoxIsoImage";
            // Wiring this in InitializeComponent means every text change, including any made while
            // the page is being built, reaches the handler.
            this.mTextBoxIsoImage.TextChanged += new System.EventHandler (this.mTextBoxIsoImage_TextChanged);
            // 
            // CdRomIsoImagePage
            // 
            this.Controls.Add (this.staticGroupBoxIsoImage);
            this.Controls.Add (this.staticLabelPageTitle);
            resources.ApplyResources (this, "$this");
            this.Name = "CdRomIsoImagePage";
            this.staticGroupBoxIsoImage.ResumeLayout (false);
            // Lays out the group box's children now that its controls and resources are applied.
            this.staticGroupBoxIsoImage.PerformLayout ();
            this.ResumeLayout (false);
        }
        #endregion

        private void mTextBoxIsoImage_TextChanged(object sender, System.EventArgs e)
        {
            // When there is no CD-ROM builder, the typed text is neither stored nor used to change
            // Next.
            if (this.CdRom != null)
            {
                this.CdRom.IsoImageFile = this.mTextBoxIsoImage.Text;
                // Compares with string.Empty, e.g. typing "a" enables Next and deleting it back to
                // "" disables it again.
                EnableNextPageButton(this.CdRom.IsoImageFile != string.Empty );
            }
        }
    }
}
