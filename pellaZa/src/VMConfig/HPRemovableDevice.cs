/*
 * Serves as a hardware page for removable virtual devices, declared as always editable while
 * running. Activate records whether the device uses remote backing and is currently connected.
 * AdjustDropdownWidth is an event handler that widens a combo box's drop-down list to fit its
 * longest item. Both constructors build the form layout from resources.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using Vmomi;
using pellaZa;
using Vmodl = Vmomi;

namespace pellaZa.VMConfig
{
	public class HPRemovableDevice : HardwarePage
	{
		private System.ComponentModel.IContainer components;

		protected bool mRemoteConnected;
		protected bool mNotReallyConnectable;

		public HPRemovableDevice ()
			: base()
		{
			InitializeComponent ();
		}

		public HPRemovableDevice (ConfigEditor ce, Vmodl.Vm.Device.VirtualDevice device)
			: base(ce, device)
		{
			InitializeComponent ();
		}

		public override bool HotEditable
		{
			get { return true; }
		}

		/** ACTIONS ACTIONS ACTIONS
            */
		public override void CheckPrivileges ()
		{
			base.CheckPrivileges ();
		}

		public override void Activate (object token)
		{
			base.Activate (token);

			mIsActivated = false;

			// Short-circuit evaluation means Connectable is read only for remote-backed devices; a
			// remote backing that is disconnected yields false.
			mRemoteConnected = (mDevice.Backing is Vmodl.Vm.Device.VirtualDevice.RemoteDeviceBackingInfo && mDevice.Connectable.Connected);

			mIsActivated = true;
		}

		protected override void Dispose (bool disposing)
		{
			if (disposing) {
				if (components != null) {
					components.Dispose ();
				}
			}

			base.Dispose (disposing);
		}

		/** EVENTS EVENTS EVENTS
           */

		protected void AdjustDropdownWidth (Object sender, System.EventArgs e)
		{
			// Senders other than a ComboBox are ignored.
			if (sender is System.Windows.Forms.ComboBox) {
				ComboBox cb = (ComboBox)sender;
				using (Graphics graphics = cb.CreateGraphics ()) {
					try
					{
					Font font = cb.Font;
					// Starting from the current width means the list only ever grows: a width of
					// 120 with items measuring 90 and 150 becomes 150.
					int maxWidth = cb.DropDownWidth;

					foreach (object objValue in cb.Items) {
						string value = objValue.ToString ();
						// The float width from MeasureString is truncated to an int.
						maxWidth = Math.Max (maxWidth, (int)graphics.MeasureString (value, font).Width);
					}

					cb.DropDownWidth = maxWidth;
					} catch (System.Exception ex)
					{
						// An exception is logged and not rethrown, so the drop-down width stays
						// unchanged.
						Log.Trace (ex, "HPRemovableDevice.AdjustDropdownWidth got an exception");
					}
				}
			}
		}

		private void InitializeComponent ()
		{
			ComponentResourceManager resources = new ComponentResourceManager (typeof(HPRemovableDevice));
			this.SuspendLayout ();
			resources.ApplyResources (this, "$this");
			this.Name = "HPRemovableDevice";
			this.ResumeLayout (false);
		}
	}
}
