namespace pellaZa.RemoteConsole
{
   partial class FormFullScreen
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
          System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormFullScreen));
          this.btnExit = new System.Windows.Forms.Button();
          this.SuspendLayout();
          // 
          // btnExit
          // 
          this.btnExit.Cursor = System.Windows.Forms.Cursors.Default;
          resources.ApplyResources(this.btnExit, "btnExit");
          this.btnExit.Name = "btnExit";
          this.btnExit.UseVisualStyleBackColor = true;
          this.btnExit.Click += new System.EventHandler(this.OnExitFullScreen);
          // 
          // FormFullScreen
          // 
          resources.ApplyResources(this, "$this");
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.ControlBox = false;
          this.Controls.Add(this.btnExit);
          this.Cursor = System.Windows.Forms.Cursors.SizeAll;
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
          this.MaximizeBox = false;
          this.MinimizeBox = false;
          this.Name = "FormFullScreen";
          this.Opacity = 0.75;
          this.ShowIcon = false;
          this.ShowInTaskbar = false;
          this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
          this.TopMost = true;
          this.ResumeLayout(false);

      }

      #endregion

      private System.Windows.Forms.Button btnExit;
   }
}
