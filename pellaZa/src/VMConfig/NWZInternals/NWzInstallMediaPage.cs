/*
 * Wizard page for choosing install media: an ISO image path, a floppy image path, or a physical
 * device picked from a drop-down. Each radio button enables only its own input through UITriggers,
 * and the physical option is disabled when the model lists no devices. Validation builds one
 * InstallSpec subtype from the checked button and hands it to Model.Install.ValidateAndSet. On
 * failure the error is shown and focus goes to the path box named by the result's Target.
 */
using System.Windows.Forms;
using pellaZa.Common;

namespace pellaZa.VMConfig.NWZInternals
{
    internal class NWzInstallMediaPage : NWzPageBase
    {
        private System.ComponentModel.IContainer components;
        private RadioButton rbFloppyImage;
        private RadioButton rbIsoImage;
        private RadioButton rbPhysical;
        private ComboBox cbPhysical;
        private TextBox tbFloppyPath;
        private TextBox tbImagePath;

        public NWzInstallMediaPage()
        {
        	InitializeComponent();
        }
    	
    	public NWzInstallMediaPage(NWz owner) : base(owner)
    	{
    		InitializeComponent();
    		
            mTitle      = PluginResource.CreateVM_InstallMedia_Title;
            mSubtitle   = PluginResource.CreateVM_InstallMedia_Subtitle;
            mTocEntry   = PluginResource.CreateVM_InstallMedia_TocTitle;
        }

        protected override void OnPageInitialize()
        {
            // The combo box is bound before its item count is checked below, so that count
            // reflects the model's device list.
            cbPhysical.DataSource = Model.InstallAvailabelPhysiclMedia;
            SetMandatoryField(tbFloppyPath);
            SetMandatoryField(tbImagePath);

            UITriggers.OnCheckedEnable(rbFloppyImage,   tbFloppyPath);
            UITriggers.OnCheckedEnable(rbIsoImage,      tbImagePath);
            UITriggers.OnCheckedEnable(rbPhysical,      cbPhysical);

            if (cbPhysical.Items.Count == 0) { rbPhysical.Enabled = false; }
            // ISO becomes the selected choice every time the page initializes, whatever was picked
            // before.
            rbIsoImage.Checked = true;
        }

        public override VpxClientCommon.WizardFramework.PageValidationResult ValidateData()
        {
            // The buttons share one group box, so at most one is checked and at most one branch
            // below replaces this null.
            NWzViewModel.InstallSpec spec = null;

            if (rbIsoImage.Checked)     { spec = new NWzViewModel.InstallSpecMountIso   (tbImagePath.Text); }
            if (rbFloppyImage.Checked)  { spec = new NWzViewModel.InstallSpecMountFloppy(tbFloppyPath.Text); }
            if (rbPhysical.Checked)     { spec = new NWzViewModel.InstallSpecPhysicalMedia((string)cbPhysical.SelectedItem); }

            var validationResult = Model.Install.ValidateAndSet(spec);
            if (!validationResult)
            {
                VpxClientCommon.Util.Dialogs.ShowError(validationResult.ErrorMessage, PluginResource.Common_Util_Error);

                // Target names the failing input; only "floppy" and "iso" map to a text box, and
                // any other value leaves focus where it is.
                switch (validationResult.Target)
                {
                    case "floppy":  ActiveControl = tbFloppyPath;   break;
                    case "iso":     ActiveControl = tbImagePath;    break;
                }
                return VpxClientCommon.WizardFramework.PageValidationResult.Fail;
            }
            return VpxClientCommon.WizardFramework.PageValidationResult.Success;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            GroupBox groupBox1;
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(NWzInstallMediaPage));
            tbFloppyPath = new TextBox();
            tbImagePath = new TextBox();
            cbPhysical = new ComboBox();
            rbFloppyImage = new RadioButton();
            rbIsoImage = new RadioButton();
            rbPhysical = new RadioButton();
            groupBox1 = new GroupBox();
            Label label1 = new Label();
            groupBox1.SuspendLayout();
            SuspendLayout();

            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(tbFloppyPath);
            groupBox1.Controls.Add(tbImagePath);
            groupBox1.Controls.Add(cbPhysical);
            groupBox1.Controls.Add(rbFloppyImage);
            groupBox1.Controls.Add(rbIsoImage);
            groupBox1.Controls.Add(rbPhysical);
            groupBox1.Controls.Add(label1);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;

            resources.ApplyResources(tbFloppyPath, "tbFloppyPath");
            tbFloppyPath.Name = "tbFloppyPath";

            resources.ApplyResources(tbImagePath, "tbImagePath");
            tbImagePath.Name = "tbImagePath";

            cbPhysical.DropDownStyle = ComboBoxStyle.DropDownList;
            cbPhysical.FormattingEnabled = true;
            resources.ApplyResources(cbPhysical, "cbPhysical");
            cbPhysical.Name = "cbPhysical";

            resources.ApplyResources(rbFloppyImage, "rbFloppyImage");
            rbFloppyImage.Name = "rbFloppyImage";
            rbFloppyImage.TabStop = true;
            rbFloppyImage.UseVisualStyleBackColor = true;

            resources.ApplyResources(rbIsoImage, "rbIsoImage");
            rbIsoImage.Name = "rbIsoImage";
            rbIsoImage.TabStop = true;
            rbIsoImage.UseVisualStyleBackColor = true;

            resources.ApplyResources(rbPhysical, "rbPhysical");
            rbPhysical.Name = "rbPhysical";
            rbPhysical.TabStop = true;
            rbPhysical.UseVisualStyleBackColor = true;

            resources.ApplyResources(label1, "label1");
            label1.AutoEllipsis = true;
            label1.Name = "label1";

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupBox1);
            Name = "NWzInstallMediaPage";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
