using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Vmomi;
using Vmomi.Vm;
using Vmomi.Vm.Device;
using VpxClientCommon;
using pellaZa.VMConfig;




namespace pellaZa.VMConfig
{
    public class HardwarePage : UserControl
    {
        public enum DeviceStatus
        {
            // The device is usable as-is.
            OK = 0,

            // The device cannot be used by the current user.
            Underprivileged,

            // The hardware configuration does not support the device.
            UnsupportedDevice,

            // A valid device, but on an unsupported backing (datastore or network).
            UnsupportedBacking,

            // The controller the device is attached to is not supported
            UnsupportedController,

            // An internal failure in this subsystem.
            InvalidOptions,

            // Something's wrong with one of the values of the device. Network not found,
            // controller not found, etc.
            InvalidSetting
        };

        public enum OptionsStatus
        {
            // Options not yet scanned.
            Unscanned = 0,

            // Options scanned.
            Scanned,

            // Options scan failed
            Invalid
        }

        /// <summary>
        /// Base status is InvalidOptions until CheckDeviceStatus runs.
        /// </summary>
        public DeviceStatus Status { get { return mStatus; } }
        public OptionsStatus OptionsScanResults
        {
            // Reading this property has a side effect: when the scan failed, it also forces Status
            // to InvalidOptions.
            get
            {
                if (mOptionsStatus == OptionsStatus.Invalid)
                {
                    mStatus = DeviceStatus.InvalidOptions;
                }
                return (mOptionsStatus);
            }
        }

        private System.ComponentModel.Container components;

        protected ConfigEditor mCE;
        protected VirtualDevice mDevice;
        protected object mToken;
        protected string mHelpID = String.Empty;
        protected DeviceStatus mStatus = DeviceStatus.InvalidOptions;
        protected OptionsStatus mOptionsStatus;
        protected bool mIsActivated;

        /// <summary>
        /// Static, so it cannot be overridden. Each derived page must hide it with its own static
        /// version; calling the base one asserts and returns false.
        /// </summary>
        public static bool HandlesDevice (VirtualDevice dev)
        {
            VpxDebug.Assert (false, "A HardwarePage descendent did not override HandlesDevice!");
            return (false);
        }

        public HardwarePage ()
        {
            InitializeComponent ();
            mIsActivated = false;
            mDevice = null;
        }

        /// <summary>
        /// Pages built through the parameterless constructor have no ConfigEditor. Activate and
        /// GetHelpID dereference mCE, so they need this constructor.
        /// </summary>
        public HardwarePage (ConfigEditor ce, VirtualDevice device)
            : this ()
        {
            mCE = ce;
            mDevice = device;
        }

        /// <summary>
        /// This property is used to tell the HardwarePage infrastructure whether or not
        /// to show the page normally in the 'standard' add/remove operations or not.
        /// If it returns false, the HardwarePage will be shown only in the 'advanced' dialog
        /// for devices, where the user is warned about what they are doing. The 'best practice'
        /// HardwarePages are all shown normally, the 'hand-crafting' ones are not, to reduce
        /// end-user confusion.
        /// Most HardwarePages will not want to override this property.
        /// </summary>
        public virtual bool ShowNormally { get { return (true); } }

        /// <summary>
        /// Derived HardwarePages can override this to change how the 'Remove' button behaves.
        /// If a device supports hot-unplugging (e.g. isHotRemoveSupported is true for a device
        /// option), the device will have HardwareRemoveType.HotUnplug, otherwise, HardwareRemoveType.Remove.
        /// Pages are encouraged to override this as needed.
        /// </summary>
        public virtual HardwareRemoveType RemoveType { get { return (HardwareRemoveType.Remove); } }

        /// <summary>
        /// Derived HardwarePages can override this to change how the 'Edit' button behaves after adding a device and activating
        /// the page. If it returns 'true' then the 'Edit' button will remain enabled, even if the device will not support reconfigure
        /// due to the VM power state. This is to provide a nicer UI experience for hot-editable devices, where the UI doesn't jump around
        /// as it changes from an Add/Remove -> Remove/Edit situation.
        /// </summary>
        public virtual bool HotEditable { get { return (false); } }

        /// <summary>
        /// When adding a new VirtualDevice via the virtual device option shim mechanism, this method
        /// is called for each derived HardwarePage to retrieve the 'name' of the new device.
        /// Most devices don't need to override this, but the base class returns the name of
        /// the class of the VirtualDevice by default
        /// </summary>
        /// <returns>The name of the new device</returns>
        public virtual string NewDeviceName ()
        {
            // The base asserts because derived pages are expected to supply a name. In release
            // builds it falls back to the device's class name, and throws if mDevice is null.
            VpxDebug.Assert (false, "HardwarePage did not override NewDeviceName() for device of type " +
                mDevice.GetType ().Name);
            return (mDevice.GetType ().Name);
        }

        /// <summary>
        /// Returns an empty string when the device has no DeviceInfo. mDevice itself must be set.
        /// </summary>
        public virtual string SummarizeDevice ()
        {
            if (mDevice.DeviceInfo != null)
            {
                return (mDevice.DeviceInfo.Summary);
            }
            return (string.Empty);
        }

        /// <summary>
        /// This method is where HardwarePage subclasses process data from their device option
        /// shims into their fields/display/whatever. Base class simply sets mOptionsStatus to Scanned.
        /// </summary>
        public virtual void ScanOptions ()
        {
            mOptionsStatus = OptionsStatus.Scanned;
        }

        /// <summary>
        /// This method is called by the infrastructure to allow HardwarePages to check DeviceOptions
        /// loaded in the scanOptions phase to see if the device is useable by the current user or not.
        /// This method is expected to set mStatus to one of the status codes. It also needs to take
        /// into account the result of ScanOptions(): if the options could not be scanned, mStatus must
        /// be set to DeviceStatus.InvalidOptions.
        /// </summary>
        public virtual void CheckDeviceStatus ()
        {
            // A failed options scan takes priority over any other status.
            if (mOptionsStatus == OptionsStatus.Invalid)
            {
                mStatus = DeviceStatus.InvalidOptions;
                return;
            }
            mStatus = DeviceStatus.OK;
        }

        /// <summary>
        /// This method is called by the infrastructure after a call to CheckDeviceStatus(). Derived
        /// HardwarePages can override it to adjust mStatus depending on whether the user may edit
        /// the device in the current state of the VM. The base class leaves mStatus unchanged.
        /// </summary>
        public virtual void CheckPrivileges ()
        {
            if (mStatus != DeviceStatus.OK)
            {
                // Nothing. Leave it.
            }
        }

        /// <summary>
        /// Called before a device is put in the spec (as add) or added to the tree (as edit, or first
        /// knowledge of device already present).
        /// </summary>
        public virtual void BeforeAdd ()
        {
        }

        /// <summary>
        /// Expected order of calls: ScanOptions, then CheckDeviceStatus and CheckPrivileges, then
        /// Activate. The asserts check that order only in debug builds.
        /// </summary>
        public virtual void Activate (object token)
        {
            mToken = token;
            VpxDebug.Assert (mOptionsStatus == OptionsStatus.Scanned, "Activate() called with a bad OptionsStatus");
            VpxDebug.Assert (mStatus == DeviceStatus.OK || mStatus == DeviceStatus.Underprivileged, "Activate() called with a bad DeviceStatus");

            // Controls are disabled before the page is marked activated.
            MaybeDisableControls ();
            mIsActivated   = true;


        }

        /// <summary>
        /// If the device can't be edited (e.g. underpriv or VM powered on and device !HotEditable),
        /// disable all controls. That way all derived classes don't need their own custom logic,
        /// and can override HotEditable to reenable the controls, if needed.
        /// </summary>
        protected virtual void MaybeDisableControls ()
        {
            bool disableControls = false;

            if (mStatus != DeviceStatus.OK)
            {
                disableControls = true;
            }

            // A suspended VM always disables the controls, whatever HotEditable returns. Any other
            // state besides poweredOff disables them unless the page is HotEditable.
            if (mCE.VMPowerState == VirtualMachine.PowerState.suspended)
            {
                disableControls = true;
            }
            else if (HotEditable)
            {
                disableControls = (mStatus != DeviceStatus.OK);
            }
            else if ((mCE.VMPowerState != VirtualMachine.PowerState.poweredOff))
            {
                disableControls = true;
            }

            if (disableControls)
            {
                // Only the page's direct children are disabled. Nested controls follow their
                // container's Enabled state.
                foreach (Control c in Controls)
                {
                    c.Enabled = false;
                }
            }
        }

        public virtual bool Deactivate ()
        {
            return (true);
        }



        // Clean up any resources being used.
        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        public virtual string GetHelpID ()
        {
            // A page without its own help id falls back to the editor's id.
            if (String.IsNullOrEmpty (mHelpID))
            {
                return mCE.GetHelpID ();
            }
            else
            {
                return mHelpID;
            }
        }

        private void InitializeComponent ()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager (typeof (HardwarePage));
            this.SuspendLayout ();
            resources.ApplyResources (this, "$this");
            this.Name = "HardwarePage";
            this.ResumeLayout (false);
        }
    }
}
