/*
 * Wizard page that sets the VM's memory size in megabytes. Initialization copies the model's
 * minimum, maximum and current value into the memory control, casting them from long to ulong.
 * Validation casts the control's value back to long and passes it to
 * Model.MemoryMB.ValidateAndSet. If that fails, the page shows the error and activates the control
 * again.
 */
using System.Windows.Forms;
using EvteTo.CustomControls;
using pellaZa.Common.Controls;

namespace pellaZa.VMConfig.NWZInternals
{
    internal class NWzMemoryPage : NWzPageBase
    {
        private System.ComponentModel.IContainer components;
        private DiskCapControl ctrlSize;
        private MemoryControlLight memoryControlLight1;

        public NWzMemoryPage()
        {
            InitializeComponent();
        }
    	
    	public NWzMemoryPage(NWz owner) : base(owner)
    	{
    		InitializeComponent();
    		
            mTitle      = PluginResource.CreateVM_Memory_Title;
            mSubtitle   = PluginResource.CreateVM_Memory_Subtitle;
            mTocEntry   = PluginResource.CreateVM_Memory_TocTitle;
        }

        protected override void OnPageInitialize()
        {
            // Min and max are assigned before ValueMB, so the designer range of 4 to 1048576 is
            // replaced before the model's value is set.
            memoryControlLight1.MinMB = (ulong)Model.MemoryMinMB;
            memoryControlLight1.MaxMB = (ulong)Model.MemoryMaxMB;
            memoryControlLight1.ValueMB = (ulong)Model.MemoryMB.Value;
        }

        protected override void OnPageShown()
        {
        	memoryControlLight1.Activate();
        }

        public override VpxClientCommon.WizardFramework.PageValidationResult ValidateData()
        {
            // The cast back to long mirrors the ulong casts made in OnPageInitialize; the range
            // check itself is left to the model.
            var result = Model.MemoryMB.ValidateAndSet((long)memoryControlLight1.ValueMB);
            if (!result)
            {
                VpxClientCommon.Util.Dialogs.ShowError(result.ErrorMessage, PluginResource.Common_Util_Error);
                memoryControlLight1.Activate();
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
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(NWzMemoryPage));
            ctrlSize = new DiskCapControl();
            memoryControlLight1 = new MemoryControlLight();
            groupBox1 = new GroupBox();
            Label label1 = new Label();
            groupBox1.SuspendLayout();
            SuspendLayout();

            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(memoryControlLight1);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(ctrlSize);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;

            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            resources.ApplyResources(ctrlSize, "ctrlSize");
            ctrlSize.Maximum = 4398046511104L;
            ctrlSize.Minimum = 1048576L;
            ctrlSize.Name = "ctrlSize";
            ctrlSize.Value = 4294967296L;

            resources.ApplyResources(memoryControlLight1, "memoryControlLight1");
            memoryControlLight1.MaxMB = 1048576UL;
            memoryControlLight1.MinMB = 4UL;
            memoryControlLight1.Name = "memoryControlLight1";
            memoryControlLight1.ValueMB = 512UL;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupBox1);
            Name = "NWzMemoryPage";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
