/*
 * Hardware page for SCSI controllers, built on the default page and adding no controls of its own.
 * HandlesDevice accepts any device that casts to VirtualSCSIController, including derived
 * controller types. The page supplies a resource label as the new-device name and sets
 * mIsActivated once base activation has finished.
 */
using System.ComponentModel;
using System.Windows.Forms;
using VpxClientCommon;





using pellaZa;

namespace pellaZa.VMConfig
{
	public class HPSCSICntrl : DefaultHardwarePage
	{
      private System.ComponentModel.IContainer components;

      #region Constructors
      public HPSCSICntrl()
      {
         InitializeComponent();
      }

      public HPSCSICntrl( ConfigEditor ce, Vmomi.Vm.Device.VirtualDevice device )
         : base( ce, device )
      {
         InitializeComponent();
      }
      #endregion

      public static bool HandlesDevice( Vmomi.Vm.Device.VirtualDevice dev )
      {
         // The as-cast gives null for other device types and for a null argument, so both return
         // false.
         return ( dev as Vmomi.Vm.Device.VirtualSCSIController ) != null;
      }
      
      #region HardwarePage Overrides
      public override string NewDeviceName()
      {
         return PluginResource.CfgEdit_HPSCSICntrl_NewLabel;
      }

      public override void Activate(object token)
      {
         base.Activate (token);
         // Set only after base.Activate, so any code checking mIsActivated treats the page as
         // active once base setup is done.
         mIsActivated = true;
      }
      #endregion

      #region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HPSCSICntrl));
			this.SuspendLayout();
			// 
			// HPSCSICntrl
			// 
			resources.ApplyResources(this, "$this");
			this.Name = "HPSCSICntrl";
			this.ResumeLayout(false);

		}
		#endregion
	}
}
