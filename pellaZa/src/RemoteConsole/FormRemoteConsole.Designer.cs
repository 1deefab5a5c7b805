namespace pellaZa.RemoteConsole
{
   partial class FormRemoteConsole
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

      #region Windows Form Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRemoteConsole));
          this.remoteConsoleControl = new RemoteConsoleControl();
          this.SuspendLayout();
          // 
          // remoteConsoleControl
          // 
          resources.ApplyResources(this.remoteConsoleControl, "remoteConsoleControl");
          this.remoteConsoleControl.BackColor = System.Drawing.SystemColors.GrayText;
          this.remoteConsoleControl.Host = "";
          this.remoteConsoleControl.Name = "remoteConsoleControl";
          this.remoteConsoleControl.VmName = null;
          // 
          // FormRemoteConsole
          // 
          resources.ApplyResources(this, "$this");
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Controls.Add(this.remoteConsoleControl);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
          this.MaximizeBox = false;
          this.Name = "FormRemoteConsole";
          this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
          this.Resize += new System.EventHandler(this.OnResize);
          this.ResumeLayout(false);

      }

      #endregion

      private RemoteConsoleControl remoteConsoleControl;


   }
}
