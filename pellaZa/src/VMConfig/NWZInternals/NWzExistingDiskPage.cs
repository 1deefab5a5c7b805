/*
 * Wizard page that collects the path of an existing disk. Initialization marks the path box as
 * mandatory, and showing the page moves focus into it. Validation wraps the typed text in a
 * DiskExistingSpec and passes it to Model.Disk.ValidateAndSet. If that fails, the page shows the
 * model's error message, puts focus back in the path box and returns Fail.
 */
using System.Windows.Forms;

namespace pellaZa.VMConfig.NWZInternals
{
    internal class NWzExistingDiskPage : NWzPageBase
    {
        private System.ComponentModel.IContainer components;
        private GroupBox groupBox1;
        private TextBox tbDiskPath;

    	public NWzExistingDiskPage()
    	{
    		InitializeComponent();
    	}
    	
    	public NWzExistingDiskPage(NWz owner) : base(owner)
    	{
    		InitializeComponent();
    		
            mTitle      = PluginResource.CreateVM_ExistingDisk_Title;
            mSubtitle   = PluginResource.CreateVM_ExistingDisk_Subtitle;
            mTocEntry   = PluginResource.CreateVM_ExistingDisk_TocTitle;
        }

        protected override void OnPageInitialize()
        {
            SetMandatoryField(tbDiskPath);
        }

        protected override void OnPageShown()
        {
            ActiveControl = tbDiskPath;
        }

        public override VpxClientCommon.WizardFramework.PageValidationResult ValidateData()
        {
            // The text is passed exactly as typed, with no trimming; checking the path is left to
            // the model.
            var diskSpec = new NWzViewModel.DiskExistingSpec(tbDiskPath.Text);
            var validationResult = Model.Disk.ValidateAndSet(diskSpec);
            // The validation result converts to bool, and false means the spec was rejected;
            // ErrorMessage then holds the text shown to the user.
            if (!validationResult)
            {
                VpxClientCommon.Util.Dialogs.ShowError(validationResult.ErrorMessage, PluginResource.Common_Util_Error);
                ActiveControl = tbDiskPath;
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(NWzExistingDiskPage));
            groupBox1 = new GroupBox();
            tbDiskPath = new TextBox();
            Label label1 = new Label();
            groupBox1.SuspendLayout();
            SuspendLayout();

            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(tbDiskPath);
            groupBox1.Controls.Add(label1);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;

            resources.ApplyResources(tbDiskPath, "tbDiskPath");
            tbDiskPath.Name = "tbDiskPath";

            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupBox1);
            Name = "NWzExistingDiskPage";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
