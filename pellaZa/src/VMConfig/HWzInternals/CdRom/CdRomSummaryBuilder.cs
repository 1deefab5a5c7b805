/*
 * Writes the summary rows for a new CD/DVD device: a connection row and related rows chosen by the
 * builder's backing option, then the power-on connect row and the selected bus node.
 */
using Device = Vmomi.Vm.Device;


namespace pellaZa.VMConfig.HWzInternals.CdRom
{
	/// <summary>
	/// Provide state information about a VirtualDevice
	/// </summary>
	internal class CdRomSummaryBuilder : DeviceSummaryBuilder
	{

		public CdRomSummaryBuilder()
		{
			// do nothing
		}

		/// <summary>
		/// Add Cd-Rom device sppecific summary entries
		/// </summary>
		public override void BuildDeviceSummary()
		{
			// Nothing is written until both a summary writer and a device builder are attached.
			if (!CheckValid())
				return;

			VirtualCdRomBuilder db = DeviceBuilder as VirtualCdRomBuilder;

			if (VirtualCdRomBuilder.BackingOptions.DiskDrive == db.BackingOption)
			{
				// connect
				SummaryWriter.AddLocalizedItem2("HWz_Cdrom_SummaryConnection", "HWz_Cdrom_SummaryUsePhysical");

				// drive type
				string key = "HWz_Cdrom_SummaryLocationHost";
				SummaryWriter.AddLocalizedItem2("HWz_Cdrom_SummaryLocation", key);
				// The drive row is skipped when no host drive is selected.
				object itemSelected = db.HostCdromDrives.SelectedItem;
				if (null != itemSelected)
				{
					SummaryWriter.AddLocalizedItem("HWz_Cdrom_SummaryDrive", itemSelected.ToString());
				}
			}
			else if (VirtualCdRomBuilder.BackingOptions.FileImage == db.BackingOption)
			{
				// connect
				SummaryWriter.AddLocalizedItem2("HWz_Cdrom_SummaryConnection", "HWz_Cdrom_SummaryUseIsoImage");

				// Show filename
				object item = db.IsoImageFile;
				// A missing ISO path is shown with the shared null placeholder text rather than
				// skipped, and the virtual node below is handled the same way.
				if (null == item) item = PluginResource.Common_Rules_NullParen;
				SummaryWriter.AddLocalizedItem("HWz_Cdrom_SummaryIsoImageFile", item.ToString());

			}
			else
			{
				SummaryWriter.AddLocalizedItem2("HWz_Cdrom_SummaryConnection", "HWz_Cdrom_SummaryNone");
			}

            // Row order is fixed: backing rows first, then connect-at-power-on, then the virtual
            // node.
            AppendConnectableSummary();
            /*
			 * Display SCSI or IDE Virtual Node
			 */
			object selected = db.SelectedVirtualNode;
			if (null == selected) selected = PluginResource.Common_Rules_NullParen;
			SummaryWriter.AddLocalizedItem("HWz_BusDevice_SummaryVirtualNode", selected.ToString());
		}
   }
}
