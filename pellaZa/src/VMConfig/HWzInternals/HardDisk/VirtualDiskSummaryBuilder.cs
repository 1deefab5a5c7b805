using System;
using VpxClient.Common.ControlBinding;
using pellaZa.Common;


namespace pellaZa.VMConfig.HWzInternals.HardDisk
{
	/// <summary>
	/// VirtualDiskSummaryBuilder build the summary page content for 
	/// virtual disk wizard
	/// </summary>
	internal class VirtualDiskSummaryBuilder : DeviceSummaryBuilder
	{
		public VirtualDiskSummaryBuilder()
		{
		}

		public override void BuildDeviceSummary()
		{
			//(a1) summary for what can be possibly chosen from TOC
			VirtualDiskBuilder diskBuilder = this.DeviceBuilder as VirtualDiskBuilder;
			// The cast yields null when the builder is not a VirtualDiskBuilder. CheckValid
			// rejects that case.
			switch ( diskBuilder.CreateDiskOption )
			{
				case VirtualDiskBuilder.CreateDiskOptions.CreateDisk:
					SummaryWriter.AddLocalizedItem2( "HWz_VirtualDisk_SummaryCreateType", "HWz_VirtualDisk_SummaryCreateNewDisk" );
					SummaryWriter.AddLocalizedItem( "HWz_VirtualDisk_SummaryDiskName", diskBuilder.DiskName );
					SummaryWriter.AddLocalizedItem( "HWz_VirtualDisk_SummaryDiskType",
						diskBuilder.VirtualDiskBackingType.ToString () ) ;
					
					// parent path only applies to differencing disk, so it is
					// shown only when a differencing disk is chosen as the "Disk Type" for the new disk
					if ( diskBuilder.VirtualDiskBackingType == VirtualDiskBuilder.VirtualDiskType.Differencing )
						SummaryWriter.AddLocalizedItem( "HWz_VirtualDisk_SummaryParentPath", diskBuilder.ParentDatastore );
					
					SummaryWriter.AddLocalizedItem( "HWz_VirtualDisk_SummaryDiskCapacity",
						diskBuilder.CapacityString );
					SummaryWriter.AddLocalizedItem( "HWz_VirtualDisk_SummaryDatastoreName",
						diskBuilder.Datastore); 
					break;

				case VirtualDiskBuilder.CreateDiskOptions.ReuseDisk:
					SummaryWriter.AddLocalizedItem2 ( "HWz_VirtualDisk_SummaryCreateType", "HWz_VirtualDisk_SummaryUseExistingDisk" );
					break;

				case VirtualDiskBuilder.CreateDiskOptions.RawDevice:
					ISingleSelection ss = diskBuilder.RawDevices;
					object data = ss.SelectedItem;
					if ( data != null )
						SummaryWriter.AddLocalizedItem( "HWz_VirtualDisk_SummaryRawDevice", data.ToString () );
					break;
				default:
					break;
			}

			// (a2): Summary for the options chosen for the [VirtualDevice] form TOC
			object currentSelectedVNode;
			// Bus choice 1 shows the SCSI node and 2 the IDE node. Any other choice shows a
			// placeholder in parentheses.
			if ( diskBuilder.BusSwitch.GetChoice () == 1 )
				currentSelectedVNode = diskBuilder.GetScsiVirtualNodes().SelectedItem;
			else if ( diskBuilder.BusSwitch.GetChoice () == 2 )
				currentSelectedVNode = diskBuilder.GetIdeVirtualNodes().SelectedItem;
			else
				currentSelectedVNode = null;

			if ( currentSelectedVNode == null )
				currentSelectedVNode = PluginResource.Common_Rules_NullParen;

			SummaryWriter.AddLocalizedItem ( "HWz_BusDisk_SummaryVirtualNode", currentSelectedVNode.ToString () );

			// Listed after the virtual node, so for a reused disk the file path comes last.
			if ( diskBuilder.CreateDiskOption == VirtualDiskBuilder.CreateDiskOptions.ReuseDisk )
				SummaryWriter.AddLocalizedItem( "HWz_VirtualDisk_SummaryDiskFilePath", diskBuilder.VmDiskInfoPath );
		}

		protected override bool CheckValid()
		{
			// The summary is valid only when the base check passes and the device builder is a
			// VirtualDiskBuilder.
			return base.CheckValid() && ( this.DeviceBuilder as VirtualDiskBuilder ) != null;
		}

	}
}
