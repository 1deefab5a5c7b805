namespace pellaZa.VMConfig.NWZInternals
{
   partial class NWzOSInstallationPage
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
         System.Windows.Forms.GroupBox groupBox1;
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWzOSInstallationPage));
         this.rbNetBoot = new System.Windows.Forms.RadioButton();
         this.rbCDRom = new System.Windows.Forms.RadioButton();
         this.rbNoOS = new System.Windows.Forms.RadioButton();
         this.lblNoNetworks = new System.Windows.Forms.Label();
         this.pnlNoNetwork = new System.Windows.Forms.Panel();
         groupBox1 = new System.Windows.Forms.GroupBox();
         System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
         System.Windows.Forms.PictureBox pictureBox1 = new System.Windows.Forms.PictureBox();
         groupBox1.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
         this.pnlNoNetwork.SuspendLayout();
         this.SuspendLayout();
         // 
         // groupBox1
         // 
         resources.ApplyResources(groupBox1, "groupBox1");
         groupBox1.Controls.Add(this.rbNetBoot);
         groupBox1.Controls.Add(this.rbCDRom);
         groupBox1.Controls.Add(this.rbNoOS);
         groupBox1.Controls.Add(label1);
         groupBox1.Name = "groupBox1";
         groupBox1.TabStop = false;
         // 
         // rbNetBoot
         // 
         resources.ApplyResources(this.rbNetBoot, "rbNetBoot");
         this.rbNetBoot.Name = "rbNetBoot";
         this.rbNetBoot.TabStop = true;
         this.rbNetBoot.UseVisualStyleBackColor = true;
         this.rbNetBoot.CheckedChanged += new System.EventHandler(this.ChoiceCheckedChanged);
         // 
         // rbCDRom
         // 
         resources.ApplyResources(this.rbCDRom, "rbCDRom");
         this.rbCDRom.Name = "rbCDRom";
         this.rbCDRom.TabStop = true;
         this.rbCDRom.UseVisualStyleBackColor = true;
         this.rbCDRom.CheckedChanged += new System.EventHandler(this.ChoiceCheckedChanged);
         // 
         // rbNoOS
         // 
         resources.ApplyResources(this.rbNoOS, "rbNoOS");
         this.rbNoOS.Name = "rbNoOS";
         this.rbNoOS.TabStop = true;
         this.rbNoOS.UseVisualStyleBackColor = true;
         this.rbNoOS.CheckedChanged += new System.EventHandler(this.ChoiceCheckedChanged);
         // 
         // label1
         // 
         resources.ApplyResources(label1, "label1");
         label1.AutoEllipsis = true;
         label1.Name = "label1";
         // 
         // pictureBox1
         // 
         pictureBox1.Image = PluginResource.icon_warning;
         resources.ApplyResources(pictureBox1, "pictureBox1");
         pictureBox1.Name = "pictureBox1";
         pictureBox1.TabStop = false;
         // 
         // lblNoNetworks
         // 
         resources.ApplyResources(this.lblNoNetworks, "lblNoNetworks");
         this.lblNoNetworks.AutoEllipsis = true;
         this.lblNoNetworks.Name = "lblNoNetworks";
         // 
         // pnlNoNetwork
         // 
         resources.ApplyResources(this.pnlNoNetwork, "pnlNoNetwork");
         this.pnlNoNetwork.Controls.Add(pictureBox1);
         this.pnlNoNetwork.Controls.Add(this.lblNoNetworks);
         this.pnlNoNetwork.Name = "pnlNoNetwork";
         // 
         // NWzOSInstallationPage
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.pnlNoNetwork);
         this.Controls.Add(groupBox1);
         this.Name = "NWzOSInstallationPage";
         groupBox1.ResumeLayout(false);
         groupBox1.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
         this.pnlNoNetwork.ResumeLayout(false);
         this.pnlNoNetwork.PerformLayout();
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.RadioButton rbCDRom;
      private System.Windows.Forms.RadioButton rbNoOS;
      private System.Windows.Forms.RadioButton rbNetBoot;
      private System.Windows.Forms.Panel pnlNoNetwork;
      private System.Windows.Forms.Label lblNoNetworks;
   }
}
