using Device = Vmomi.Vm.Device;


namespace pellaZa.VMConfig.HWzInternals
{
	/// <summary>
	/// Provide state information about a VirtualDeviceBuilder
	/// </summary>
	internal abstract class DeviceSummaryBuilder : IDeviceSummaryBuilder
    {
		/// <summary>
		/// Null is ignored, keeping any writer already attached.
		/// </summary>
		public void AttachSummaryWriter(ISummaryWriter builder)
		{
			if (null != builder)
			{
				mSummaryWriter = builder;
			}
		}

		public void AttachDeviceBuilder(VirtualDeviceBuilder builder)
		{
			if (null != builder)
			{
				mDeviceBuilder = builder;
			}
		}

		/// <summary>
		/// Validate the device summary builder is properly initialized
		/// </summary>
		virtual protected bool CheckValid()
		{
			return (null != SummaryWriter) && (null != DeviceBuilder);
		}

		protected VirtualDeviceBuilder DeviceBuilder
		{
			get {return mDeviceBuilder;}
		}

		protected ISummaryWriter SummaryWriter
		{
			get { return mSummaryWriter;}
		}

		/// <summary>
		/// Add whether the device connects at power on.
		/// </summary>
		protected void AppendConnectableSummary()
		{
            // The first key is the label and the second the localized Yes or No value.
            string statusKey = DeviceBuilder.ConnectAtPowerOnSwitch.State ?
                "HWz_Connectable_SummaryYes" :
                "HWz_Connectable_SummaryNo";

			SummaryWriter.AddLocalizedItem2("HWz_Connectable_SummaryStatus", statusKey);
		}

		public abstract void BuildDeviceSummary();

		protected DeviceSummaryBuilder(){}

        VirtualDeviceBuilder mDeviceBuilder;

        ISummaryWriter mSummaryWriter;		
	}
}
