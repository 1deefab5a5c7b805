/*
 * Wizard page that lets the user pick one of three disk flows: a new disk, an existing disk, or no
 * disk. On initialization it checks the radio button that matches the wizard's current DiskFlow.
 * Each button's CheckedChanged handler then writes its choice back into Wizard.DiskFlow, so the
 * shared wizard state follows the selection. On validation only the no-disk choice changes
 * Model.Disk; the other two choices leave it untouched here.
 */
using System;
using System.Windows.Forms;

namespace pellaZa.VMConfig.NWZInternals
{
    internal class NWzDiskTypePage : NWzPageBase
    {
        private System.ComponentModel.IContainer components;
        private RadioButton rbNewDisk;
        private RadioButton rbNoDisk;
        private RadioButton rbUseExistingDisk;

    	/// <summary>
    	/// Builds the controls only; the title, subtitle and TocEntry text stay unset.
    	/// </summary>
    	public NWzDiskTypePage()
    	{
    		InitializeComponent();
    	}
    	
    	public NWzDiskTypePage(NWz owner) : base(owner)
    	{
    		InitializeComponent();
    		
            mTitle      = PluginResource.CreateVM_DiskType_Title;
            mSubtitle   = PluginResource.CreateVM_DiskType_Subtitle;
            mTocEntry   = PluginResource.CreateVM_DiskType_TocTitle;
        }

        protected override void OnPageInitialize()
        {
        	RadioButton rb;
            // Maps the wizard's current DiskFlow to its radio button; checking a button that was
            // unchecked raises CheckedChanged, which writes the same value back.
            switch (Wizard.DiskFlow)
            {
                case NWz.DiskFlowKind.NewDisk:      rb = rbNewDisk;         break;
                case NWz.DiskFlowKind.ExistingDisk: rb = rbUseExistingDisk; break;
                case NWz.DiskFlowKind.NoDisk:       rb = rbNoDisk;          break;

                default: rb = null;     break;
            }
            rb.Checked = true;
        }

        /// <summary>
        /// Shared CheckedChanged handler for the three buttons; it maps the sender to its
        /// DiskFlowKind and does not read the sender's Checked state.
        /// </summary>
        private void ChoiceCheckedChanged(object sender, EventArgs e)
        {
            if (sender == rbNewDisk)            { Wizard.DiskFlow = NWz.DiskFlowKind.NewDisk;       return; }
            if (sender == rbUseExistingDisk)    { Wizard.DiskFlow = NWz.DiskFlowKind.ExistingDisk;  return; }
            if (sender == rbNoDisk)             { Wizard.DiskFlow = NWz.DiskFlowKind.NoDisk;        return; }
        }

        public override VpxClientCommon.WizardFramework.PageValidationResult ValidateData()
        {
            // Passes null as the disk spec and ignores the result, so this page returns Success in
            // every case.
            if (rbNoDisk.Checked) { Model.Disk.ValidateAndSet(null); }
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

        /// <summary>
        /// Places the three radio buttons in one group box and wires each to ChoiceCheckedChanged;
        /// text and layout come from the page's resources.
        /// </summary>
        private void InitializeComponent()
        {
            Label label1;
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(NWzDiskTypePage));
            rbNoDisk = new RadioButton();
            rbUseExistingDisk = new RadioButton();
            rbNewDisk = new RadioButton();
            label1 = new Label();
            Label label2 = new Label();
            GroupBox groupBox1 = new GroupBox();
            Label label3 = new Label();
            groupBox1.SuspendLayout();
            SuspendLayout();

            resources.ApplyResources(label1, "label1");
            label1.Name = "label1";

            resources.ApplyResources(label2, "label2");
            label2.Name = "label2";

            resources.ApplyResources(groupBox1, "groupBox1");
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(rbNoDisk);
            groupBox1.Controls.Add(rbUseExistingDisk);
            groupBox1.Controls.Add(rbNewDisk);
            groupBox1.Name = "groupBox1";
            groupBox1.TabStop = false;

            resources.ApplyResources(label3, "label3");
            label3.Name = "label3";

            resources.ApplyResources(rbNoDisk, "rbNoDisk");
            rbNoDisk.Name = "rbNoDisk";
            rbNoDisk.TabStop = true;
            rbNoDisk.UseVisualStyleBackColor = true;
            rbNoDisk.CheckedChanged += ChoiceCheckedChanged;

            resources.ApplyResources(rbUseExistingDisk, "rbUseExistingDisk");
            rbUseExistingDisk.Name = "rbUseExistingDisk";
            rbUseExistingDisk.TabStop = true;
            rbUseExistingDisk.UseVisualStyleBackColor = true;
            rbUseExistingDisk.CheckedChanged += ChoiceCheckedChanged;

            resources.ApplyResources(rbNewDisk, "rbNewDisk");
            rbNewDisk.Name = "rbNewDisk";
            rbNewDisk.TabStop = true;
            rbNewDisk.UseVisualStyleBackColor = true;
            rbNewDisk.CheckedChanged += ChoiceCheckedChanged;

            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupBox1);
            Controls.Add(label2);
            Controls.Add(label1);
            Name = "NWzDiskTypePage";
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
