namespace pellaZa.RemoteConsole
{
   partial class RDPConnectControl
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
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RDPConnectControl));
          this.lblScreenSizeValue = new System.Windows.Forms.Label();
          this.lblColorQuality = new System.Windows.Forms.Label();
          this.comboBoxVm = new System.Windows.Forms.ComboBox();
          this.checkBoxFullScreen = new System.Windows.Forms.CheckBox();
          this.lblScreenSizeCaption = new System.Windows.Forms.Label();
          this.groupBoxScreen = new System.Windows.Forms.GroupBox();
          this.comboBoxColorDepth = new System.Windows.Forms.ComboBox();
          this.trackBarScreenSize = new System.Windows.Forms.TrackBar();
          this.lblPassword = new System.Windows.Forms.Label();
          this.lblUser = new System.Windows.Forms.Label();
          this.lblVm = new System.Windows.Forms.Label();
          this.lblHost = new System.Windows.Forms.Label();
          this.textBoxPassword = new System.Windows.Forms.TextBox();
          this.textBoxUser = new System.Windows.Forms.TextBox();
          this.textBoxHost = new System.Windows.Forms.TextBox();
          this.btnCancel = new System.Windows.Forms.Button();
          this.btnConnect = new System.Windows.Forms.Button();
          this.groupBoxScreen.SuspendLayout();
          ((System.ComponentModel.ISupportInitialize)(this.trackBarScreenSize)).BeginInit();
          this.SuspendLayout();
          // 
          // lblScreenSizeValue
          // 
          resources.ApplyResources(this.lblScreenSizeValue, "lblScreenSizeValue");
          this.lblScreenSizeValue.Name = "lblScreenSizeValue";
          // 
          // lblColorQuality
          // 
          resources.ApplyResources(this.lblColorQuality, "lblColorQuality");
          this.lblColorQuality.Name = "lblColorQuality";
          // 
          // comboBoxVm
          // 
          this.comboBoxVm.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          resources.ApplyResources(this.comboBoxVm, "comboBoxVm");
          this.comboBoxVm.FormattingEnabled = true;
          this.comboBoxVm.Items.AddRange(new object[] {
            resources.GetString("comboBoxVm.Items")});
          this.comboBoxVm.Name = "comboBoxVm";
          // 
          // checkBoxFullScreen
          // 
          resources.ApplyResources(this.checkBoxFullScreen, "checkBoxFullScreen");
          this.checkBoxFullScreen.Name = "checkBoxFullScreen";
          this.checkBoxFullScreen.UseVisualStyleBackColor = true;
          // 
          // lblScreenSizeCaption
          // 
          resources.ApplyResources(this.lblScreenSizeCaption, "lblScreenSizeCaption");
          this.lblScreenSizeCaption.Name = "lblScreenSizeCaption";
          // 
          // groupBoxScreen
          // 
          this.groupBoxScreen.Controls.Add(this.lblScreenSizeValue);
          this.groupBoxScreen.Controls.Add(this.lblColorQuality);
          this.groupBoxScreen.Controls.Add(this.checkBoxFullScreen);
          this.groupBoxScreen.Controls.Add(this.lblScreenSizeCaption);
          this.groupBoxScreen.Controls.Add(this.comboBoxColorDepth);
          this.groupBoxScreen.Controls.Add(this.trackBarScreenSize);
          resources.ApplyResources(this.groupBoxScreen, "groupBoxScreen");
          this.groupBoxScreen.Name = "groupBoxScreen";
          this.groupBoxScreen.TabStop = false;
          // 
          // comboBoxColorDepth
          // 
          this.comboBoxColorDepth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
          this.comboBoxColorDepth.FormattingEnabled = true;
          this.comboBoxColorDepth.Items.AddRange(new object[] {
            resources.GetString("comboBoxColorDepth.Items"),
            resources.GetString("comboBoxColorDepth.Items1"),
            resources.GetString("comboBoxColorDepth.Items2")});
          resources.ApplyResources(this.comboBoxColorDepth, "comboBoxColorDepth");
          this.comboBoxColorDepth.Name = "comboBoxColorDepth";
          // 
          // trackBarScreenSize
          // 
          resources.ApplyResources(this.trackBarScreenSize, "trackBarScreenSize");
          this.trackBarScreenSize.Name = "trackBarScreenSize";
          this.trackBarScreenSize.Value = 2;
          this.trackBarScreenSize.ValueChanged += new System.EventHandler(this.OnScreenSizeChanged);
          // 
          // lblPassword
          // 
          resources.ApplyResources(this.lblPassword, "lblPassword");
          this.lblPassword.Name = "lblPassword";
          // 
          // lblUser
          // 
          resources.ApplyResources(this.lblUser, "lblUser");
          this.lblUser.Name = "lblUser";
          // 
          // lblVm
          // 
          resources.ApplyResources(this.lblVm, "lblVm");
          this.lblVm.Name = "lblVm";
          // 
          // lblHost
          // 
          resources.ApplyResources(this.lblHost, "lblHost");
          this.lblHost.Name = "lblHost";
          // 
          // textBoxPassword
          // 
          resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
          this.textBoxPassword.Name = "textBoxPassword";
          this.textBoxPassword.UseSystemPasswordChar = true;
          // 
          // textBoxUser
          // 
          resources.ApplyResources(this.textBoxUser, "textBoxUser");
          this.textBoxUser.Name = "textBoxUser";
          this.textBoxUser.TextChanged += new System.EventHandler(this.textBoxUser_TextChanged);
          // 
          // textBoxHost
          // 
          resources.ApplyResources(this.textBoxHost, "textBoxHost");
          this.textBoxHost.Name = "textBoxHost";
          // 
          // btnCancel
          // 
          this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
          this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
          resources.ApplyResources(this.btnCancel, "btnCancel");
          this.btnCancel.Name = "btnCancel";
          this.btnCancel.UseVisualStyleBackColor = false;
          this.btnCancel.Click += new System.EventHandler(this.OnCancel_Clicked);
          // 
          // btnConnect
          // 
          this.btnConnect.BackColor = System.Drawing.SystemColors.Control;
          resources.ApplyResources(this.btnConnect, "btnConnect");
          this.btnConnect.Name = "btnConnect";
          this.btnConnect.UseVisualStyleBackColor = false;
          this.btnConnect.Click += new System.EventHandler(this.OnConnect_Clicked);
          // 
          // RDPConnectControl
          // 
          resources.ApplyResources(this, "$this");
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.BackColor = System.Drawing.SystemColors.Window;
          this.Controls.Add(this.comboBoxVm);
          this.Controls.Add(this.groupBoxScreen);
          this.Controls.Add(this.lblPassword);
          this.Controls.Add(this.lblUser);
          this.Controls.Add(this.lblVm);
          this.Controls.Add(this.lblHost);
          this.Controls.Add(this.textBoxPassword);
          this.Controls.Add(this.textBoxUser);
          this.Controls.Add(this.textBoxHost);
          this.Controls.Add(this.btnCancel);
          this.Controls.Add(this.btnConnect);
          this.Name = "RDPConnectControl";
          this.groupBoxScreen.ResumeLayout(false);
          this.groupBoxScreen.PerformLayout();
          ((System.ComponentModel.ISupportInitialize)(this.trackBarScreenSize)).EndInit();
          this.ResumeLayout(false);
          this.PerformLayout();

      }

      #endregion

      private System.Windows.Forms.Label lblScreenSizeValue;
      private System.Windows.Forms.Label lblColorQuality;
      private System.Windows.Forms.ComboBox comboBoxVm;
      private System.Windows.Forms.CheckBox checkBoxFullScreen;
      private System.Windows.Forms.Label lblScreenSizeCaption;
      private System.Windows.Forms.GroupBox groupBoxScreen;
      private System.Windows.Forms.ComboBox comboBoxColorDepth;
      private System.Windows.Forms.TrackBar trackBarScreenSize;
      private System.Windows.Forms.Label lblPassword;
      private System.Windows.Forms.Label lblUser;
      private System.Windows.Forms.Label lblVm;
      private System.Windows.Forms.Label lblHost;
      private System.Windows.Forms.TextBox textBoxPassword;
      private System.Windows.Forms.TextBox textBoxUser;
      private System.Windows.Forms.TextBox textBoxHost;
      private System.Windows.Forms.Button btnCancel;
      private System.Windows.Forms.Button btnConnect;
   }
}
