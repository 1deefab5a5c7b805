namespace pellaZa.VMConfig
{
    partial class OPGeneral
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OPGeneral));
            this.staticVMName = new System.Windows.Forms.GroupBox();
            this.mTxtVmName = new System.Windows.Forms.TextBox();
            this.SnapshotgroupBox = new System.Windows.Forms.GroupBox();
            this.ConfiggroupBox = new System.Windows.Forms.GroupBox();
            this.mTxtSnapshotFile = new System.Windows.Forms.TextBox();
            this.mTxtConfigFile = new System.Windows.Forms.TextBox();
            this.staticVMName.SuspendLayout();
            this.SnapshotgroupBox.SuspendLayout();
            this.ConfiggroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // staticVMName
            // 
            this.staticVMName.Controls.Add(this.mTxtVmName);
            resources.ApplyResources(this.staticVMName, "staticVMName");
            this.staticVMName.Name = "staticVMName";
            this.staticVMName.TabStop = false;
            // 
            // mTxtVmName
            // 
            resources.ApplyResources(this.mTxtVmName, "mTxtVmName");
            this.mTxtVmName.Name = "mTxtVmName";
            // 
            // SnapshotgroupBox
            // 
            this.SnapshotgroupBox.Controls.Add(this.mTxtSnapshotFile);
            resources.ApplyResources(this.SnapshotgroupBox, "SnapshotgroupBox");
            this.SnapshotgroupBox.Name = "SnapshotgroupBox";
            this.SnapshotgroupBox.TabStop = false;
            // 
            // ConfiggroupBox
            // 
            this.ConfiggroupBox.Controls.Add(this.mTxtConfigFile);
            resources.ApplyResources(this.ConfiggroupBox, "ConfiggroupBox");
            this.ConfiggroupBox.Name = "ConfiggroupBox";
            this.ConfiggroupBox.TabStop = false;
            // 
            // mTxtSnapshotFile
            // 
            resources.ApplyResources(this.mTxtSnapshotFile, "mTxtSnapshotFile");
            this.mTxtSnapshotFile.Name = "mTxtSnapshotFile";
            // 
            // mTxtConfigFile
            // 
            resources.ApplyResources(this.mTxtConfigFile, "mTxtConfigFile");
            this.mTxtConfigFile.Name = "mTxtConfigFile";
            // 
            // OPGeneral
            // 
            this.Controls.Add(this.ConfiggroupBox);
            this.Controls.Add(this.SnapshotgroupBox);
            this.Controls.Add(this.staticVMName);
            this.Name = "OPGeneral";
            resources.ApplyResources(this, "$this");
            this.staticVMName.ResumeLayout(false);
            this.staticVMName.PerformLayout();
            this.SnapshotgroupBox.ResumeLayout(false);
            this.SnapshotgroupBox.PerformLayout();
            this.ConfiggroupBox.ResumeLayout(false);
            this.ConfiggroupBox.PerformLayout();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.GroupBox staticVMName;
        private System.Windows.Forms.TextBox mTxtVmName;
        private System.Windows.Forms.GroupBox SnapshotgroupBox;
        private System.Windows.Forms.TextBox mTxtSnapshotFile;
        private System.Windows.Forms.TextBox mTxtConfigFile;
        private System.Windows.Forms.GroupBox ConfiggroupBox;
    }
}
