namespace pellaZa.RemoteConsole
{
	partial class RemoteConsoleControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private AxpellaZa.Interop.AxMsRdpClient6NotSafeForScripting axMsRdpClient2a;
		private RDPConnectControl rdpConnectControl;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RemoteConsoleControl));
			this.axMsRdpClient2a = new AxpellaZa.Interop.AxMsRdpClient6NotSafeForScripting();
			this.rdpConnectControl = new RDPConnectControl();
			((System.ComponentModel.ISupportInitialize)(this.axMsRdpClient2a)).BeginInit();
			this.SuspendLayout();
			// 
			// axMsRdpClient2a
			// 
			this.axMsRdpClient2a.Enabled = true;
			this.axMsRdpClient2a.Location = new System.Drawing.Point(0, 0);
			this.axMsRdpClient2a.Name = "axMsRdpClient2a";
			this.axMsRdpClient2a.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axMsRdpClient2a.OcxState")));
			this.axMsRdpClient2a.Size = new System.Drawing.Size(192, 192);
			this.axMsRdpClient2a.TabIndex = 0;
			this.axMsRdpClient2a.Visible = false;
			// 
			// rdpConnectControl
			// 
			this.rdpConnectControl.BackColor = System.Drawing.SystemColors.Window;
			this.rdpConnectControl.Location = new System.Drawing.Point(0, 0);
			this.rdpConnectControl.Name = "rdpConnectControl";
			this.rdpConnectControl.Size = new System.Drawing.Size(558, 285);
			this.rdpConnectControl.TabIndex = 1;
			// 
			// RemoteConsoleControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.BackColor = System.Drawing.SystemColors.GrayText;
			this.Controls.Add(this.rdpConnectControl);
			this.Controls.Add(this.axMsRdpClient2a);
			this.Name = "RemoteConsoleControl";
			this.Size = new System.Drawing.Size(558, 350);
			this.Resize += new System.EventHandler(this.OnResize);
			((System.ComponentModel.ISupportInitialize)(this.axMsRdpClient2a)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
