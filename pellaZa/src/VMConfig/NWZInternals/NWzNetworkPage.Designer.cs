namespace pellaZa.VMConfig.NWZInternals
{
   partial class NWzNetworkPage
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NWzNetworkPage));
         System.Windows.Forms.Label label3;
         System.Windows.Forms.Label label1;
         System.Windows.Forms.Label label2;
         System.Windows.Forms.PictureBox pictureBox1;
         this.gbAdapter = new System.Windows.Forms.GroupBox();
         this.lblAdapterDesc = new System.Windows.Forms.Label();
         this.cbAdapterType = new System.Windows.Forms.ComboBox();
         this.gbNetwork = new System.Windows.Forms.GroupBox();
         this.cbNetwork = new System.Windows.Forms.ComboBox();
         this.pnlNoNetwork = new System.Windows.Forms.Panel();
         label3 = new System.Windows.Forms.Label();
         label1 = new System.Windows.Forms.Label();
         label2 = new System.Windows.Forms.Label();
         pictureBox1 = new System.Windows.Forms.PictureBox();
         this.gbAdapter.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
         this.gbNetwork.SuspendLayout();
         this.pnlNoNetwork.SuspendLayout();
         this.SuspendLayout();
         // 
         // gbAdapter
         // 
         resources.ApplyResources(this.gbAdapter, "gbAdapter");
         this.gbAdapter.Controls.Add(this.lblAdapterDesc);
         this.gbAdapter.Controls.Add(this.cbAdapterType);
         this.gbAdapter.Controls.Add(label3);
         this.gbAdapter.Name = "gbAdapter";
         this.gbAdapter.TabStop = false;
         // 
         // lblAdapterDesc
         // 
         resources.ApplyResources(this.lblAdapterDesc, "lblAdapterDesc");
         this.lblAdapterDesc.AutoEllipsis = true;
         this.lblAdapterDesc.Name = "lblAdapterDesc";
         // 
         // cbAdapterType
         // 
         this.cbAdapterType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbAdapterType.FormattingEnabled = true;
         resources.ApplyResources(this.cbAdapterType, "cbAdapterType");
         this.cbAdapterType.Name = "cbAdapterType";
         this.cbAdapterType.SelectedIndexChanged += new System.EventHandler(this.cbAdapterType_SelectedIndexChanged);
         // 
         // label3
         // 
         resources.ApplyResources(label3, "label1");
         label3.Name = "label1";
         // 
         // label1
         // 
         resources.ApplyResources(label1, "label2");
         label1.Name = "label2";
         // 
         // label2
         // 
         resources.ApplyResources(label2, "lblNoNetworks");
         label2.AutoEllipsis = true;
         label2.Name = "lblNoNetworks";
         // 
         // pictureBox1
         // 
         pictureBox1.Image = PluginResource.icon_warning;
         resources.ApplyResources(pictureBox1, "pictureBox1");
         pictureBox1.Name = "pictureBox1";
         pictureBox1.TabStop = false;
         // 
         // gbNetwork
         // 
         resources.ApplyResources(this.gbNetwork, "gbNetwork");
         this.gbNetwork.Controls.Add(this.cbNetwork);
         this.gbNetwork.Controls.Add(label1);
         this.gbNetwork.Name = "gbNetwork";
         this.gbNetwork.TabStop = false;
         // 
         // cbNetwork
         // 
         resources.ApplyResources(this.cbNetwork, "cbNetwork");
         this.cbNetwork.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.cbNetwork.FormattingEnabled = true;
         this.cbNetwork.Name = "cbNetwork";
         // 
         // pnlNoNetwork
         // 
         resources.ApplyResources(this.pnlNoNetwork, "pnlNoNetwork");
         this.pnlNoNetwork.Controls.Add(pictureBox1);
         this.pnlNoNetwork.Controls.Add(label2);
         this.pnlNoNetwork.Name = "pnlNoNetwork";
         // 
         // NWzNetworkPage
         // 
         resources.ApplyResources(this, "$this");
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.pnlNoNetwork);
         this.Controls.Add(this.gbNetwork);
         this.Controls.Add(this.gbAdapter);
         this.Name = "NWzNetworkPage";
         this.gbAdapter.ResumeLayout(false);
         this.gbAdapter.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
         this.gbNetwork.ResumeLayout(false);
         this.gbNetwork.PerformLayout();
         this.pnlNoNetwork.ResumeLayout(false);
         this.pnlNoNetwork.PerformLayout();
         this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.Label lblAdapterDesc;
      private System.Windows.Forms.ComboBox cbAdapterType;
      private System.Windows.Forms.ComboBox cbNetwork;
      private System.Windows.Forms.Panel pnlNoNetwork;
      private System.Windows.Forms.GroupBox gbNetwork;
      private System.Windows.Forms.GroupBox gbAdapter;
   }
}
