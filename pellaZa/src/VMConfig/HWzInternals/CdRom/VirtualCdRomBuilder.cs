/*
 * Collects the user's choices for a new virtual CD-ROM and turns them into the device, its connect
 * info and its backing info. Initialize runs a fixed chain: pick the CD-ROM device option (IDE's
 * before SCSI's), find its ISO and passthrough backing options, list the host CD-ROM drives, then
 * set which backing choices are enabled. The backing-option switch holds the only stored copy of
 * the choice; BackingOption reads and writes it, and both the property setter and the switch's
 * ChoiceChanged event call FireBackingOptionChanged. BuildBackingInfo later uses that choice,
 * IsoImageFile and the selected host drive.
 */
using System;
using System.Collections;
using Vmomi.Vm;
using Vmomi.Vm.Device;

using pellaZa.VMConfig.HWzInternals;
using VpxClient.Common.ControlBinding;


namespace pellaZa.VMConfig.HWzInternals.CdRom {
    internal class VirtualCdRomBuilder : BusDeviceBuilder {
      public VirtualCdRomBuilder() {
         // Subscribing here reports changes made on the switch itself, not only those made through
         // the BackingOption setter.
         mBackingOptionSwitch.ChoiceChanged += new EventHandler(OnBackingChoiceChanged);
      }

      /// <summary>
      /// Order matters: ScanBackingOptions reads mVirtualCdromOption from ScanDeviceOptions,
      /// BuildLogicalSwitches needs both backing options and the host drive list, and the default
      /// choice below relies on the enabled states it sets.
      /// </summary>
      public override void Initialize() {
         base.Initialize();
         
         ScanDeviceOptions();
         ScanBackingOptions();
         BuildDiskDrives();
         BuildLogicalSwitches();

         // The option's default backing index picks the initial choice; an ISO default maps to
         // FileImage and any other kind to DiskDrive, which the setter turns into None when
         // DiskDrive is disabled.
         if (null != mVirtualCdromOption && null != mVirtualCdromOption.DefaultBackingOptionIndex) {
            VirtualDeviceOption.BackingOption backingOption =
               mVirtualCdromOption.BackingOption_[mVirtualCdromOption.DefaultBackingOptionIndex.Value];

            if (backingOption is VirtualCdromOption.IsoBackingOption) {
               BackingOption = BackingOptions.FileImage;
            } else {
               BackingOption = BackingOptions.DiskDrive;
            }
         }

         // SCSI wins as the bus when both are supported, even though ScanDeviceOptions took the
         // IDE option's backing choices; with neither supported the bus is left unchanged.
         if (this.ScsiSupported) {
            this.Bus = Buses.SCSI;
         } else if (this.IdeSupported) {
            this.Bus = Buses.IDE;
         }
      }

      /// <summary>
      /// IsAssignableFrom also matches subclasses of the controller types. If several options match
      /// one controller kind, the last one seen is kept. With no matching option both flags stay
      /// false and mVirtualCdromOption becomes null.
      /// </summary>
      private void ScanDeviceOptions() {
         ICollection options = VirtualContext.GetDeviceOptions(typeof(VirtualCdromOption));

         this.mScsiSupported = false;
         this.mIdeSupported = false;

         VirtualCdromOption scsiOption = null;
         VirtualCdromOption ideOption = null;

         foreach (VirtualDeviceOption option in options) {
            if (typeof(VirtualSCSIController).IsAssignableFrom(option.ControllerType)) {
               scsiOption = option as VirtualCdromOption;

               this.mScsiSupported = true;
            }

            if (typeof(VirtualIDEController).IsAssignableFrom(option.ControllerType)) {
               ideOption = option as VirtualCdromOption;

               this.mIdeSupported = true;
            }
         }

         if (null != ideOption) {
            this.mVirtualCdromOption = ideOption;
         } else {
            this.mVirtualCdromOption = scsiOption;
         }
      }

      private void ScanBackingOptions() {
         mIsoBackingOption = FindBackingOption(mVirtualCdromOption, typeof(Vmomi.Vm.Device.VirtualCdromOption.IsoBackingOption)) as VirtualCdromOption.IsoBackingOption;
         mPassthroughBackingOption = FindBackingOption(mVirtualCdromOption, typeof(Vmomi.Vm.Device.VirtualCdromOption.PassthroughBackingOption)) as VirtualCdromOption.PassthroughBackingOption;
      }

      /// <summary>
      /// DiskDrive and FileImage are enabled only when the matching backing option exists; None is
      /// always enabled. Example: with passthrough backing offered but no host drives found,
      /// DiskDrive is disabled and the starting choice 4 (DiskDrive) becomes 2 (None).
      /// </summary>
      private void BuildLogicalSwitches() {
         mBackingOptionSwitch.AddState((int)BackingOptions.DiskDrive, HasDeviceBackingOption());
         mBackingOptionSwitch.AddState((int)BackingOptions.FileImage, HasFileBackingOption());
         mBackingOptionSwitch.AddState((int)VirtualCdRomBuilder.BackingOptions.None, true);

         bool haveHostCdromDrive = !mHostCdromDrives.IsEmptySet;

         if (!haveHostCdromDrive) {
            mBackingOptionSwitch.SetEnabled((int)BackingOptions.DiskDrive, false);

            // The switch starts at DiskDrive from its field initializer, so this check catches the
            // case where that start value is no longer allowed.
            if ((int)BackingOptions.DiskDrive == mBackingOptionSwitch.GetChoice()) {
               mBackingOptionSwitch.SetChoice((int)BackingOptions.None);
            }
         }
      }

      private bool HasFileBackingOption() {
         bool result = !(null == mIsoBackingOption);

         return result;
      }

      private bool HasDeviceBackingOption() {
         bool result = !(null == mPassthroughBackingOption);

         return result;
      }

      private bool PassthroughBackingAvailable() {
         bool result = !(null == mPassthroughBackingOption);

         return result;
      }

      public ISingleSelection HostCdromDrives {
         get {
            return this.mHostCdromDrives;
         }
      }

      private void BuildDiskDrives() {
         ICollection cdromInfos = VirtualContext.GetDeviceInfos(typeof(CdromInfo));

         foreach (object cdromInfo in cdromInfos) {
            this.mHostCdromDrives.Add(new CdromDiskDrive(cdromInfo as CdromInfo));
         }
      }

      /// <summary>
      /// Text of the selected host drive, or an empty string when no drive is selected; this is
      /// what passthrough backing sends as DeviceName.
      /// </summary>
      public string DriveName {
         get {
            if (null != HostCdromDrives.SelectedItem) {
               return HostCdromDrives.SelectedItem.ToString();
            }

            return string.Empty;
         }
      }

      public IEnum BackingOptionSwitch {
         get {
            return this.mBackingOptionSwitch;
         }
      }

      /// <summary>
      /// The getter casts the switch's raw int back to the enum. The setter does nothing when the
      /// value is unchanged; a disabled choice is replaced by None, and the change event fires
      /// either way, even when the choice was already None.
      /// </summary>
      public VirtualCdRomBuilder.BackingOptions BackingOption {
         get {
            return (BackingOptions)(mBackingOptionSwitch.GetChoice());
         }
         set {
            if ((int)value != mBackingOptionSwitch.GetChoice()) {
               if (this.mBackingOptionSwitch.IsEnabled((int)value)) {
                  mBackingOptionSwitch.SetChoice((int)value);
               } else {
                  mBackingOptionSwitch.SetChoice((int)BackingOptions.None);
               }

               FireBackingOptionChanged();
            }
         }
      }

      public string IsoImageFile {
         get {
            return mIsoImageFile;
         }
         set {
            mIsoImageFile = value;
         }
      }

      private void OnBackingChoiceChanged(object sender, EventArgs e) {
         FireBackingOptionChanged();
      }

      /// <summary>
      /// Wraps one host drive; ToString supplies the drive's name as its display text and gives an
      /// empty string when the name is null.
      /// </summary>
      private class CdromDiskDrive {
         public CdromDiskDrive(CdromInfo cdromInfo) {
            mDeviceName = cdromInfo.Name;
         }

         public CdromDiskDrive(string deviceName) {
            mDeviceName = deviceName;
         }

         public override string ToString() {
            if (null != mDeviceName) {
               return mDeviceName;
            }
            return string.Empty;
         }

         private string mDeviceName = null;
      }

      protected override VirtualDevice.ConnectInfo BuildConnectInfo() {
         return BuildConnectInfo(mVirtualCdromOption);
      }

      /// <summary>
      /// AssignDeviceKey gives the new CD-ROM a key from the virtual machine context before it is
      /// handed back.
      /// </summary>
      protected override VirtualDevice BuildDevice() {
         VirtualCdrom virtualCdrom = VirtualCdrom.NewInstance();

         VirtualContext.AssignDeviceKey(virtualCdrom);

         return virtualCdrom;
      }

      /// <summary>
      /// None returns null backing; FileImage or DiskDrive also return null when the host offers no
      /// backing option of that kind.
      /// </summary>
      protected override VirtualDevice.BackingInfo BuildBackingInfo() {
         if (BackingOptions.FileImage == this.BackingOption) {
            return this.BuildIsoBackingInfo();
         } else if (BackingOptions.DiskDrive == this.BackingOption) {
            return this.BuildDiskBackingInfo();
         }

         return null;
      }

      private VirtualCdrom.IsoBackingInfo BuildIsoBackingInfo() {
         if (null != mIsoBackingOption) {
            VirtualCdrom.IsoBackingInfo backing = VirtualCdrom.IsoBackingInfo.NewInstance();

            // IsoImageFile starts empty and is copied here as is, with no check on the path.
            backing.FileName = this.IsoImageFile;

            return backing;
         }

         return null;
      }

      private VirtualCdrom.BackingInfo BuildDiskBackingInfo() {
         return this.BuildPassthroughBackingInfo();
      }

      private VirtualCdrom.BackingInfo BuildPassthroughBackingInfo() {
         VirtualCdrom.BackingInfo backingInfo = null;

         if (null != mPassthroughBackingOption) {
            VirtualCdrom.PassthroughBackingInfo deviceBackingInfo = VirtualCdrom.PassthroughBackingInfo.NewInstance();

            // DriveName is empty when no host drive has been selected.
            deviceBackingInfo.DeviceName = DriveName;

            backingInfo = deviceBackingInfo;
         } else {
            backingInfo = null;
         }

         return backingInfo;
      }


      private SimpleSingleSelection mHostCdromDrives = new SimpleSingleSelection(typeof(CdromDiskDrive));

      /// <summary>
      /// Starting choice is DiskDrive; BuildLogicalSwitches may move it to None.
      /// </summary>
      private VpxClient.Common.ControlBinding.IEnumImpl mBackingOptionSwitch = new IEnumImpl((int)BackingOptions.DiskDrive);

      private string mAutoDetectDiskDrive = string.Empty;
      private string mIsoImageFile = string.Empty;

      private VirtualCdromOption mVirtualCdromOption = null;
      private VirtualCdromOption.IsoBackingOption mIsoBackingOption = null;
      private VirtualCdromOption.PassthroughBackingOption mPassthroughBackingOption = null;


      /// <summary>
      /// The values serve as the int state keys of mBackingOptionSwitch, so AddState, SetEnabled
      /// and SetChoice calls must use these same numbers.
      /// </summary>
      public enum BackingOptions : int {
         None = 2,
         DiskDrive  = 4,
         FileImage  = 8,
      };

   }
}
