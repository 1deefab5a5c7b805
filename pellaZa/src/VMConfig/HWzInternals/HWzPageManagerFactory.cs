using HDPageMgr = pellaZa.VMConfig.HWzInternals.HardDisk.VirtualDiskWizardPageManager;

using Xhm = Dorsalix;

namespace pellaZa.VMConfig.HWzInternals
{
	/// <summary>
	/// Xhm implementation of AppPageManagerFactory
	/// </summary>
	internal class HWzPageManagerFactory 
	{
		/// <summary>
		/// Eats up a TocWizard and Vmomi.Vm.Device.VirtualDeviceOption
		/// and then works with these to bring up the correct set of 
		/// HWZPages in the proper TOC structure.
		/// </summary>
		/// <param name="myboss"></param>
		/// <param name="option"></param>
		/// <returns></returns> 
		public static HWzPageManager CreatePageManager( 
			VpxClientCommon.WizardFramework.TocWizard myboss, 
			Vmomi.Vm.Device.VirtualDeviceOption option
			)
		{
			HWzPageManager pgMgr = null;
			if ( option is Vmomi.Vm.Device.VirtualCdromOption )
			{
				pgMgr = new CdRom.CdRomWizadPageManager( myboss );
			}
			else if ( option is Xhm.VirtualEmulatedCardOption ||
			 option is Xhm.VirtualSyntheticCardOption )
			{
				pgMgr = new Ethernet.EthernetWizardPageManager( myboss );
			}
			else if ( option is Vmomi.Vm.Device.VirtualDiskOption ) 
			{
				pgMgr = new HDPageMgr( myboss );
			} 
			else
			{
				pgMgr = null;
			}

			return pgMgr;
		}
	}
}
