namespace pellaZa.VMConfig.NWZInternals
{
   partial class NWzNewDiskPage
   {
      /// <summary> 
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #region Component Designer generated code

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.Windows.Forms.Label label1;
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWzNewDiskPage));
         this.dsDiskSize = new EvteTo.CustomControls.DiskCapControl();
         this.rbFixedDisk = new System.Windows.Forms.RadioButton();
         this.rbDynamicDisk = new System.Windows.Forms.RadioButton();
         this.tbDiskLocation = new System.Windows.Forms.TextBox();
         this.rbSpecifyStorage = new System.Windows.Forms.RadioButton();
         this.rbDefaultStorage = new System.Windows.Forms.RadioButton();
         this.groupBox1 = new System.Windows.Forms.GroupBox();
         this.tbDiskName = new System.Windows.Forms.TextBox();
         label1 = new System.Windows.Forms.Label();
         System.Windows.Forms.GroupBox groupBox2 = new System.Windows.Forms.GroupBox();
         System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
         System.Windows.Forms.GroupBox groupBox3 = new System.Windows.Forms.GroupBox();
         System.Windows.Forms.GroupBox groupBox4 = new System.Windows.Forms.GroupBox();
         groupBox2.SuspendLayout();
         groupBox3.SuspendLayout();
         groupBox4.SuspendLayout();
         this.groupBox1.SuspendLayout();
         this.SuspendLayout();
         // 
         // label1
         // 
         resources.ApplyResources(label1, "label1");
         label1.Name = "label1";
         // 
         // groupBox2
         // 
         resources.ApplyResources(groupBox2, "groupBox2");
         groupBox2.Controls.Add(this.dsDiskSize);
         groupBox2.Controls.Add(label2);
         groupBox2.Name = "groupBox2";
         groupBox2.TabStop = false;
         // 
         // dsDiskSize
         // 
         resources.ApplyResources(this.dsDiskSize, "dsDiskSize");
         this.dsDiskSize.Maximum = ((long)(4398046511104));
         this.dsDiskSize.Minimum = ((long)(1048576));
         this.dsDiskSize.Name = "dsDiskSize";
         this.dsDiskSize.Value = ((long)(4294967296));
         // 
         // label2
         // 
         resources.ApplyResources(label2, "label2");
         label2.Name = "label2";
         // 
         // groupBox3
         // 
         resources.ApplyResources(groupBox3, "groupBox3");
         groupBox3.Controls.Add(this.rbFixedDisk);
         groupBox3.Controls.Add(this.rbDynamicDisk);
         groupBox3.Name = "groupBox3";
         groupBox3.TabStop = false;
         // 
         // rbFixedDisk
         // 
         resources.ApplyResources(this.rbFixedDisk, "rbFixedDisk");
         this.rbFixedDisk.Name = "rbFixedDisk";
         this.rbFixedDisk.TabStop = true;
         this.rbFixedDisk.UseVisualStyleBackColor = true;
         // 
         // rbDynamicDisk
         // 
         resources.ApplyResources(this.rbDynamicDisk, "rbDynamicDisk");
         this.rbDynamicDisk.Name = "rbDynamicDisk";
         this.rbDynamicDisk.TabStop = true;
         this.rbDynamicDisk.UseVisualStyleBackColor = true;
         // 
         // groupBox4
         // 
         resources.ApplyResources(groupBox4, "groupBox4");
         groupBox4.Controls.Add(this.tbDiskLocation);
         groupBox4.Controls.Add(this.rbSpecifyStorage);
         groupBox4.Controls.Add(this.rbDefaultStorage);
         groupBox4.Name = "groupBox4";
         groupBox4.TabStop = false;
         // 
         // tbDiskLocation
         // 
         resources.ApplyResources(this.tbDiskLocation, "tbDiskLocation");
         this.tbDiskLocation.Name = "tbDiskLocation";
         // 
         // rbSpecifyStorage
         // 
         resources.ApplyResources(this.rbSpecifyStorage, "rbSpecifyStorage");
         this.rbSpecifyStorage.Name = "rbSpecifyStorage";
         this.rbSpecifyStorage.TabStop = true;
         this.rbSpecifyStorage.UseVisualStyleBackColor = true;
         // 
         // rbDefaultStorage
         // 
         resources.ApplyResources(this.rbDefaultStorage, "rbDefaultStorage");
         this.rbDefaultStorage.Name = "rbDefaultStorage";
         this.rbDefaultStorage.TabStop = true;
         this.rbDefaultStorage.UseVisualStyleBackColor = true;
         // 
         // groupBox1
         // 
         resources.ApplyResources(this.groupBox1, "groupBox1");
         this.groupBox1.Controls.Add(this.tbDiskName);
         this.groupBox1.Controls.Add(label1);
         this.groupBox1.Name = "groupBox1";
         this.groupBox1.TabStop = false;
         // 
         // tbDiskName
         // 
         resources.ApplyResources(this.tbDiskName, "tbDiskName");
         this.tbDiskName.Name = "tbDiskName";
         // 
         // NWzNewDiskPage
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(groupBox4);
         this.Controls.Add(groupBox3);
         this.Controls.Add(groupBox2);
         this.Controls.Add(this.groupBox1);
         this.Name = "NWzNewDiskPage";
         groupBox2.ResumeLayout(false);
         groupBox2.PerformLayout();
         groupBox3.ResumeLayout(false);
         groupBox3.PerformLayout();
         groupBox4.ResumeLayout(false);
         groupBox4.PerformLayout();
         this.groupBox1.ResumeLayout(false);
         this.groupBox1.PerformLayout();
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.GroupBox groupBox1;
      private System.Windows.Forms.TextBox tbDiskName;
      private EvteTo.CustomControls.DiskCapControl dsDiskSize;
      private System.Windows.Forms.RadioButton rbDynamicDisk;
      private System.Windows.Forms.RadioButton rbFixedDisk;
      private System.Windows.Forms.RadioButton rbSpecifyStorage;
      private System.Windows.Forms.RadioButton rbDefaultStorage;
      private System.Windows.Forms.TextBox tbDiskLocation;
   }
}
