using VpxClientCommon.WizardFramework;
using HWzStr=pellaZa.PluginResource;

using Xhm = Dorsalix;


namespace pellaZa.VMConfig.HWzInternals
{
	/// <summary>
	/// Xhm Implementation of HardwareWizardBuilder
	/// </summary>
	internal class HardwareWizardBuilder
	{
		/// <summary>
		/// Create a instance of HWz with all the wizard components in place
		/// </summary>
		public static HWz CreateHardwareWizard( ConfigEditor Parent )
		{
			HWz hwz = new HWz();

			Vmomi.Vm.Device.VirtualDeviceOptionArray deviceOptionArray;
			// Options may be null when the user lacks sufficient rights
			if ( Parent.Options != null )
				 deviceOptionArray = Parent.Options.HardwareOptions.VirtualDeviceOption;
			else
				 deviceOptionArray = new Vmomi.Vm.Device.VirtualDeviceOptionArray();

			VirtualContext myContext = new VirtualContext( 
							Parent.VMNode, // xhm's VMData ( datacontract containing boot options, nic types, etc)
							Parent.OutSpec, // Change List
							Parent.mBmgrSCSI, // Need this to enforce SCSI limits
							Parent.mBmgrIDE, // Need this to enforce IDE limits
							Parent.Target,
							deviceOptionArray, // Vmomi's list of what can be added to the VM
							Parent.Options,
							Parent.LimitChecker, // verifies that we cannot add too many devices
							Parent.VMNode.PowerState != Vmomi.VirtualMachine.PowerState.poweredOff, // If the VM is not powered off, then we're doing hot ADD
							Parent.mNextNewDeviceKey ); // required for hardware devcices with busses

			// Build a wizard page group for every unique hardware device option
			System.Collections.Hashtable optionTypes = new System.Collections.Hashtable( 16 );
			bool ethernetAdded = false;
			foreach ( object obj in deviceOptionArray )
			{
				if ( obj as Vmomi.Vm.Device.VirtualDeviceOption != null ) 
				{
					Vmomi.Vm.Device.VirtualDeviceOption option = obj as Vmomi.Vm.Device.VirtualDeviceOption;
					System.Type optionType = obj.GetType();
					if ( !optionTypes.ContainsKey( optionType ) )
					{
						optionTypes.Add( optionType, true );

						bool isEthernet = option is Xhm.VirtualEmulatedCardOption ||
							option is Xhm.VirtualSyntheticCardOption;

						// ignore duplicated device options ( e.g. xhm may have emulated and synthetic
						// card options available, but we only need to expose 1 uniq option type to pass down to
						// the device regardless )
						if ( isEthernet && ethernetAdded )
							continue;

						DevicePageGroup pageGroup
							= DevicePageGroupBuilder.CreatePageGroup( option, hwz );

						if ( isEthernet )
							ethernetAdded = true;

						if ( pageGroup != null ) 
						{
							// The context must be attached before Initialize, which reads it.
							pageGroup.DeviceBuilder.AttachContext ( myContext ); 
							pageGroup.DeviceBuilder.Initialize ();
							hwz.AddPageGroup ( pageGroup );
						}
					}
				}
			}

			return hwz;
		}
	}
}
