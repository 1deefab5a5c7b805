using System;
using System.Drawing;
using System.Windows.Forms;
using System.Timers;
using AxpellaZa.Interop;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using torveTia;
using pellaZa.Interop;

using Timer = System.Timers.Timer;
using Logger = torveTia.Logger;

namespace pellaZa.RemoteConsole
{
	public partial class RemoteConsoleControl : UserControl
	{
		public delegate bool EventCallback();

		private const string VMCONNECT_CMD = @"%ProgramFiles%\Hyper-V\vmconnect localhost ";
		private const int CONN_CHECK_INTERVAL_MS = 5000;

		private EventCallback mOnConnection;
		private EventCallback mOnCanceled;
		private Timer mConnChkTimer;
		private string _vmID;

		public RemoteConsoleControl()
		{
			if (!RDPAxWrapper.Init())
			{
				Logger.Log.Trace("***XHM*** Microsoft RDP Client ActiveX control not found");

				VpxClientCommon.Util.Dialogs.ShowError(string.Format(PluginResource.Common_UiCommands_MsRDPAxCtrlNotFoundErr),
					   PluginResource.Common_UiCommands_MsRDPAxCtrlNotFoundErrCaption);
				return;
			}

			InitializeComponent();
			// The designer adds the remote view, but it stays out of Controls until a connection
			// succeeds, so only the sign-in form shows.
			Controls.Remove(axMsRdpClient2a);

			axMsRdpClient2a.AdvancedSettings2.SmartSizing = true;
			axMsRdpClient2a.AdvancedSettings.ContainerHandledFullScreen = 1;

			BackColor = rdpConnectControl.BackColor;
		}

		public void Connect(string host, VirtualMachineNode vm, EventCallback onConnection, EventCallback onCanceled)
		{
			// This handler is also called after a disconnect, where its result decides whether the
			// form is reset.
			mOnConnection = onConnection; // When connection is established

			string vmName = (vm == null)? null : vm.Name;
			// Takes the text after the first '@' of the managed object id as the VM id. An id
			// without '@' throws IndexOutOfRangeException.
			_vmID = (vm == null) ? null : vm.ManagedObject.Id.Split('@')[1];

			// Initiate session
			if (onCanceled != null)
			{
				mOnCanceled = onCanceled; // Canceled after connection is established or an error condition exists
				rdpConnectControl.InitConnection(host, vmName, OnConnect, OnCancel);
			}
			else
			{
				rdpConnectControl.InitConnection(host, vmName, OnConnect, null);
			}
		}

		/// <summary>
		/// Attempt to connect to the specified host.
		/// </summary>
		private bool OnConnect()
		{
			//
			// Set credentials and screen size
			//

			axMsRdpClient2a.UserName = rdpConnectControl.Username;
			axMsRdpClient2a.AdvancedSettings2.ClearTextPassword = rdpConnectControl.Password;
			axMsRdpClient2a.Server = rdpConnectControl.Host;
			axMsRdpClient2a.DesktopWidth = rdpConnectControl.ScreenSize.Width;
			axMsRdpClient2a.DesktopHeight = rdpConnectControl.ScreenSize.Height;

			if (_vmID != null)	// Connect to VM console, not host
			{
				axMsRdpClient2a.AdvancedSettings7.RelativeMouseMode = true;

				axMsRdpClient2a.AdvancedSettings7.AuthenticationServiceClass = "Microsoft Virtual Console Service";
				// The security options below can only be set through this non-scriptable interface
				// of the underlying control.
				IMsRdpClientNonScriptable3 secInfo = (IMsRdpClientNonScriptable3)axMsRdpClient2a.GetOcx();
				axMsRdpClient2a.AdvancedSettings6.AuthenticationLevel = 2;
				secInfo.EnableCredSspSupport = true;
				secInfo.NegotiateSecurityLayer = false;
				axMsRdpClient2a.AdvancedSettings7.RDPPort = 2179;
				// With this port and PCB set to the VM id, the session opens the VM's console
				// instead of the host's desktop.
				axMsRdpClient2a.AdvancedSettings7.PCB = _vmID;
			}

			//
			// Connect
			//
			axMsRdpClient2a.Connect();

			//
			// Switch to remote control on success
			//
			if (Connected)
			{
				// Start a timer to check if connection breaks
				mConnChkTimer = new Timer(CONN_CHECK_INTERVAL_MS);
				mConnChkTimer.Elapsed += OnConnChkTimer;
				// One-shot: the handler re-enables the timer itself, so checks never overlap.
				// SynchronizingObject runs the handler on the UI thread, which it needs because it
				// changes child controls.
				mConnChkTimer.AutoReset = false;
				mConnChkTimer.Enabled = true;
				mConnChkTimer.SynchronizingObject = this;

				// Matches control to the screen size
				axMsRdpClient2a.Size = new Size(axMsRdpClient2a.DesktopWidth, axMsRdpClient2a.DesktopHeight);

				// Replace connection control with remote control
				Controls.Remove(rdpConnectControl);
				BackColor = Color.Black;
				Controls.Add(axMsRdpClient2a);
				CenterAControl(axMsRdpClient2a);
				axMsRdpClient2a.Visible = true;
				
				// Call connection handler
				bool retVal = (mOnConnection == null)? true : mOnConnection();

				// Needed to reset scroll position on resize
				AutoScroll = false;
				AutoScroll = true;

				return retVal;
			}

			return false;
		}

		/// <summary>
		/// Cancel button handler
		/// </summary>
		private bool OnCancel()
		{
			// Only reached when a cancel callback was given, because Connect passes OnCancel only
			// in that case.
			return mOnCanceled();
		}

		/// <summary>
		/// Centers the specified control horizontally and vertically.
		/// </summary>
		private void CenterAControl(Control control)
		{
			// Clamped to zero so a control larger than the panel starts at the corner and the rest
			// is reached by scrolling. A 1024-wide screen in a 558-wide panel gives (558 - 1024) /
			// 2 = -233, which is clamped to 0.
			int x = Math.Max(0, (Width - control.Width) / 2);
			int y = Math.Max(0, (Height - control.Height) / 2);
			control.Location = new Point(x, y);
		}

		/// <summary>
		/// Handles resizing.
		/// - By centering the controls, we keep the blank area around the edges of the form.
		/// </summary>
		private void OnResize(object sender, EventArgs e)
		{
			if (Connected)
				CenterAControl(axMsRdpClient2a);
			else
				CenterAControl(rdpConnectControl);
		}

		/// <summary>
		/// Check remote connection
		/// </summary>
		private void OnConnChkTimer(object timer, ElapsedEventArgs e)
		{
			// If shutting down, raise event
			if (!Connected)
				OnDisconnected(null,null);
			else
				(timer as Timer).Enabled = true;
		}

		/// <summary>
		/// Remote control was closed.  Switch back to rdp connection control.
		/// </summary>
		private void OnDisconnected(object sender, EventArgs e)
		{
			// Hide and remove remote control
			axMsRdpClient2a.Visible = false;
			Controls.Remove(axMsRdpClient2a);
			
			// Show the connection control again
			Controls.Add(rdpConnectControl);
			CenterAControl(rdpConnectControl);

			BackColor = rdpConnectControl.BackColor;

			// Call connection handler and reinitialize unless declined
			if (mOnConnection == null || mOnConnection())
			{
				// Reset scroll position
				AutoScroll = false;
				AutoScroll = true;
	            // The form is reinitialized only when no handler is set or the handler returns
	            // true.
	            rdpConnectControl.InitConnection();
			}
		}

		/// <summary>
		/// Disconnect from remote
		/// </summary>
		public void Disconnect()
		{
			if (Connected)
				axMsRdpClient2a.Disconnect();
		}

		public bool Connected
		{
			// The ActiveX property is an integer, and any nonzero value counts as connected.
			get { return axMsRdpClient2a.Connected != 0; }
		}

		public Size ConsoleSize
		{
			get
			{
				return Connected ? axMsRdpClient2a.Size : rdpConnectControl.Size;
			}
		}

		public string Host
		{
			get
			{
				return rdpConnectControl.Host;
			}
			set
			{
				rdpConnectControl.Host = value;
			}
		}

		public string VmName
		{
			get
			{
				return rdpConnectControl.VmName;
			}
			set
			{
				rdpConnectControl.VmName = value;
			}
		}

		public bool FullScreen
		{
			get
			{
				return rdpConnectControl.FullScreen;
			}
			set
			{
				axMsRdpClient2a.FullScreen = value;
			}
		}

		public void Exit()
		{
			// Null until the first successful connection.
			if (mConnChkTimer != null)
				mConnChkTimer.Close();
		}
	}
}
