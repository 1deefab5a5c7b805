namespace pellaZa.VMConfig.NWZInternals
{
   partial class NWzNameAndLocationPage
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWzNameAndLocationPage));
         this.tbLocation = new System.Windows.Forms.TextBox();
         this.rbSpecifyLocation = new System.Windows.Forms.RadioButton();
         this.rbDefaultLocation = new System.Windows.Forms.RadioButton();
         this.tbName = new System.Windows.Forms.TextBox();
         label1 = new System.Windows.Forms.Label();
         System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
         groupBox1.SuspendLayout();
         this.SuspendLayout();
         // 
         // label1
         // 
         resources.ApplyResources(label1, "lblName");
         label1.Name = "lblName";
         // 
         // groupBox1
         // 
         resources.ApplyResources(groupBox1, "gbLocation");
         groupBox1.Controls.Add(this.tbLocation);
         groupBox1.Controls.Add(this.rbSpecifyLocation);
         groupBox1.Controls.Add(this.rbDefaultLocation);
         groupBox1.Name = "gbLocation";
         groupBox1.TabStop = false;
         // 
         // tbLocation
         // 
         resources.ApplyResources(this.tbLocation, "tbLocation");
         this.tbLocation.Name = "tbLocation";
         // 
         // rbSpecifyLocation
         // 
         resources.ApplyResources(this.rbSpecifyLocation, "rbSpecifyLocation");
         this.rbSpecifyLocation.Name = "rbSpecifyLocation";
         this.rbSpecifyLocation.TabStop = true;
         this.rbSpecifyLocation.UseVisualStyleBackColor = true;
         // 
         // rbDefaultLocation
         // 
         resources.ApplyResources(this.rbDefaultLocation, "rbDefaultLocation");
         this.rbDefaultLocation.Name = "rbDefaultLocation";
         this.rbDefaultLocation.TabStop = true;
         this.rbDefaultLocation.UseVisualStyleBackColor = true;
         // 
         // tbName
         // 
         resources.ApplyResources(this.tbName, "tbName");
         this.tbName.Name = "tbName";
         // 
         // NWzNameAndLocationPage
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(groupBox1);
         this.Controls.Add(this.tbName);
         this.Controls.Add(label1);
         this.Name = "NWzNameAndLocationPage";
         groupBox1.ResumeLayout(false);
         groupBox1.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      private System.Windows.Forms.TextBox tbName;
      private System.Windows.Forms.RadioButton rbSpecifyLocation;
      private System.Windows.Forms.RadioButton rbDefaultLocation;
      private System.Windows.Forms.TextBox tbLocation;
   }
}
