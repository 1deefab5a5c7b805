using System;
using System.Collections;
using Vmomi.Host;
using VpxClient.Common.ControlBinding;
using VpxClientCommon.DatastoreBrowserClient;
using Vmomi.Vm.Device;
using static Vmomi.Datastore;
using Vmomi.Option;
using VirtualInfrastructure;
using Dorsalix;

namespace pellaZa.VMConfig.HWzInternals
{
    /// <summary>
    /// VirtualDeviceBuilder is the base class for builders of device specs.
    /// Device workflows are built by aggregating builders of this type
    /// together, and later asking them to assemble device specs for all
    /// actions / collaborations performed by the user in a given workflow.
    /// </summary>
    abstract internal class VirtualDeviceBuilder : IVirtualDeviceBuilder, IVirtualDeviceBuilderInit
    {
        private IVirtualContext mContext;

        /// <summary>
        /// Reference to a VirtualDeviceOption that reflects the behavior of the system
        /// on a per-device basis.
        /// </summary>
        private VirtualDeviceOption mVirtualDeviceOption;

        /// <summary>
        /// Event to fire when there is a significant backing option change. This will notify the UI layer
        /// and any other interested parties that they should prepare to receive a new VirtualDeviceOption.
        /// This object should never be directly accessed by subclasses; use FireBackingOptionChanged instead.
        /// </summary>
        private EventHandler mBackingOptionChanged;

        /// <summary>
        /// When file operations are required in device specification (e.g. create 
        /// disk).  
        /// </summary>
        private VirtualDeviceSpec.FileOperation? mFileOperation = null;

        /// <summary>
        /// Child classes implement this method to build the connection info
        /// for their own assigned device.
        /// </summary>
        /// <returns>The connection info for the device.</returns>
        abstract protected VirtualDevice.ConnectInfo BuildConnectInfo();

        abstract protected VirtualDevice BuildDevice();

        abstract protected VirtualDevice.BackingInfo BuildBackingInfo();


        /// <summary>
        /// Gets the reference to the virtual context on which this builder is operating.
        /// </summary>
        public IVirtualContext VirtualContext
        {
            get
            {
                return this.mContext;
            }
        }

        protected VirtualDeviceOption VirtualDeviceOption
        {
            get
            {
                return this.mVirtualDeviceOption;
            }
            set
            {
                this.mVirtualDeviceOption = value;
            }
        }

        /// <summary>
        /// Event to fire when there is a significant backing option change. This will notify the UI layer
        /// and any other interested parties that they should prepare to receive a new VirtualDeviceOption.
        /// </summary>
        public event EventHandler BackingOptionChanged
        {
            add
            {
                this.mBackingOptionChanged += value;
            }
            remove
            {
                this.mBackingOptionChanged -= value;
            }
        }

        /// <summary>
        /// Builds a DeviceChange that's ready to go to the server.
        /// Returns null if the class cannot build a device.
        /// </summary>
        /// <returns>A new DeviceChange object, or null if none could be built.</returns>
        VirtualDeviceSpec IVirtualDeviceBuilder.BuildDeviceSpec()
        {
            // Each call builds a new spec and also appends it to the context's output device
            // changes. Building twice therefore queues two add operations.
            VirtualDeviceSpec spec = null;
            spec = CreateDeviceSpec();
            return spec;
        }

        /// <summary>
        /// True if this builder can build a device spec.
        /// </summary>
        public virtual bool CanBuildDevice()
        {
            return true;
        }

        /// <summary>
        /// Called by the virtual context to attach the builder to the
        /// context.
        /// </summary>
        /// <param name="context"></param>
        void IVirtualDeviceBuilderInit.AttachContext(IVirtualContext context)
        {
            AttachContext(context);
        }

        /// <summary>
        /// Called by the virtual context to initialize the instance.
        /// </summary>
        void IVirtualDeviceBuilderInit.Initialize()
        {
            Initialize();
        }

        /// <summary>
        /// Constructs a new device builder.
        /// </summary>
        public VirtualDeviceBuilder()
        {
        }

        public void AttachContext(IVirtualContext context)
        {
            this.mContext = context;
        }

        /// <summary>
        /// Child classes can override this method to gather any derived
        /// state from the common infrastructure in the parent class.
        /// </summary>
        public virtual void Initialize()
        {
        }

        /// <summary>
        /// Assigns a key to the device. This is a utility function for subclasses to
        /// use to make sure that keys are correctly assigned.
        /// </summary>
        /// <param name="device">The device to which to assign a new key.</param>
        protected void AssignDeviceKey(VirtualDevice device)
        {
            if (this.VirtualContext != null)
            {
                if (null != device)
                {
                    // A key of -1 marks a device that has no key yet. Keys that are already set
                    // are never replaced.
                    if (-1 == device.Key)
                    {
                        this.VirtualContext.AssignDeviceKey(device);
                    }
                }
            }
        }

        protected void FireBackingOptionChanged()
        {
            EventHandler ev = this.mBackingOptionChanged;
            if (ev != null)
            {
                // A local copy of the handler is used, so a subscriber removed between the null
                // check and the call does not cause a null reference.
                ev(this, null);
            }
        }

        protected int GetDeviceCount(Type type)
        {
            return 0;
        }

        protected ICollection GetDeviceInfos(Type type)
        {
            if (this.VirtualContext != null)
            {
                return this.VirtualContext.GetDeviceInfos(type);
            }
            else
            {
                return new ArrayList();
            }
        }

        private IBooleanImpl mConnectAtPowerOn = new IBooleanImpl(true);

        public bool ConnectAtPowerOn
        {
            get
            {
                return mConnectAtPowerOn.State;
            }
            set
            {
                mConnectAtPowerOn.State = value;
            }
        }

        public IBoolean ConnectAtPowerOnSwitch
        {
            get
            {
                return mConnectAtPowerOn;
            }
        }

        protected void AppendDeviceChangeSpec(VirtualDeviceSpec spec)
        {
        }

        public DatastoreBrowser GetDatastoreBrowser()
        {
            return null;
        }

        public SummaryArray GetDatastores()
        {
            return null;
        }

        protected VirtualDevice.ConnectInfo BuildConnectInfo(VirtualDeviceOption option)
        {
            bool allowGuestControl = false;
            if (option != null)
            {
                if (option.ConnectOption_ != null)
                {
                    if (option.ConnectOption_.AllowGuestControl != null)
                    {
                        BoolOption guestControlOption = option.ConnectOption_.AllowGuestControl;
                        if (guestControlOption.Supported)
                        {
                            allowGuestControl = guestControlOption.DefaultValue;
                        }
                    }
                }
            }
            return BuildConnectInfo(allowGuestControl);
        }

        private VirtualDevice.ConnectInfo BuildConnectInfo(bool allowGuestControl)
        {
            VirtualDevice.ConnectInfo connect = VirtualDevice.ConnectInfo.NewInstance();
            connect.AllowGuestControl = allowGuestControl;
            // The device starts connected and is set to connect at power-on, both taken from the
            // one ConnectAtPowerOn switch.
            connect.StartConnected = connect.Connected = this.ConnectAtPowerOn;
            return connect;
        }

        /// <summary>
        /// Returns null when BuildDevice gives no device. In that case nothing is appended to the
        /// output specs. Backing and connect info are built only after the device exists.
        /// </summary>
        protected virtual VirtualDeviceSpec CreateDeviceSpec()
        {
            VirtualDeviceSpec deviceChange = null;
            VirtualDevice device = BuildDevice();
            if (null != device)
            {
                device.Backing = BuildBackingInfo();
                device.Connectable = BuildConnectInfo();

                deviceChange = VirtualDeviceSpec.NewInstance();
                deviceChange.Device = device;
                deviceChange.Operation_ = VirtualDeviceSpec.Operation.add;
                deviceChange.FileOperation_ = this.FileOperation;

                TryAssignPciKey(device, this.mVirtualDeviceOption);

                // This needs an attached context, because VirtualContext is used here without a
                // null check.
                this.VirtualContext.OutputDeviceSpecs.DeviceChange.Append(deviceChange);
            }
            return deviceChange;
        }

        /// <summary>
        /// Checks whether the device option uses a PCI bus controller.
        /// </summary>
        /// <param name="device">The device to check.</param>
        /// <param name="option">The virtual device option used to determine the controller type.</param>
        private void TryAssignPciKey(VirtualDevice device, VirtualDeviceOption option)
        {
            // If the option isn't here then we have no access to the controller type, so we're out.
            if (null == option)
            {
                return;
            }
            // If the controller type isn't supported then we can't test for PCI-ness
            if (null == option.ControllerType)
            {
                return;
            }
            // If it's not a VirtualPCIController then we're not interested
            bool isPCIController = typeof(VirtualPCIController).IsAssignableFrom(option.ControllerType);
            if (!isPCIController)
            {
                return;
            }
        }

        #region Device operation and Disk operation

        public VirtualDeviceSpec.FileOperation? FileOperation
        {
            get
            {
                return this.mFileOperation;
            }
            set
            {
                // Whatever value is passed in is the one that ends up stored, because the next
                // line overwrites this assignment.
                if (object.ReferenceEquals(null, mFileOperation))
                {
                    this.mFileOperation = VirtualDeviceSpec.FileOperation.create;
                }
                this.mFileOperation = value;
            }
        }
        #endregion

        /// <summary>
        /// A helper function to find the specific BackingOption from a VirtualDeviceOption 
        /// (e.g. for a disk or CD-Drive).
        /// </summary>
        /// <param name="deviceOption">The device option to extract an option type from.</param>
        /// <param name="backingOptionType">The type of backing option to search for.</param>
        /// <returns>The matching backing option, or null if the device option
        /// has none of that type.</returns>
        protected VirtualDeviceOption.BackingOption FindBackingOption(VirtualDeviceOption deviceOption, System.Type backingOptionType)
        {
            VirtualDeviceOption.BackingOption backingOption = null;
            if (deviceOption != null)
            {
                foreach (object innerBackingOption in deviceOption.BackingOption_)
                {
                    // Only the exact type matches; subclasses of backingOptionType are skipped.
                    // When several match, the first one in the list is returned.
                    if (innerBackingOption != null && innerBackingOption.GetType() == backingOptionType)
                    {
                        backingOption = innerBackingOption as VirtualDeviceOption.BackingOption;
                        break;
                    }
                }
            }
            return backingOption;
        }

        public IDatastoreBrowserUI DatastoreBrowserUI { get { return null; } }
    }
}
