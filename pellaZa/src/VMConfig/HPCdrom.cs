/*
 * Edits a virtual machine's CD-ROM device on a config page. ScanOptions reads the environment's
 * CD-ROM options to learn whether an IDE controller, ISO file backing and host passthrough backing
 * are allowed, and CheckDeviceStatus flags devices whose controller or backing falls outside that.
 * Activate loads the device's backing into the radio buttons, ISO text box and host device combo.
 * Control events then write changes back through UpdateBacking and UpdateDeviceName, which mark
 * the editor dirty and refresh its summary when something changed. The mIsActivated flag mutes
 * those events while the page fills its own controls, and a host device the VM names but the host
 * no longer lists is kept as an extra "unavailable" combo entry tracked by the invalidCDROM
 * fields.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using VirtualInfrastructure.Utils;
using VpxClientCommon;
using VpxClientCommon.Util;

namespace pellaZa.VMConfig
{
   /// <summary>
   /// An ISO drive
   /// </summary>
   public class HPCdrom : HPRemovableDevice
   {
        // These variables are used to store invalid cdrom information(the invalid index in ComboBox, the invalid device name
        // and the label name it displayed)
      private readonly String deviceNotFoundText = PluginResource.VMConfig_HPCdrom_DeviceNotFound;
      /// <summary>
      /// Passthrough device name that, when found in the backing at Activate, sets
      /// mHasDeviceNotFound; the combo then shows deviceNotFoundText at index 0, and choosing index
      /// 0 writes this name back into the backing.
      /// </summary>
      private readonly string deviceNotFoundName = string.Empty;
      /// <summary>
      /// Index in mCmbDevice of the appended unavailable entry, -1 when there is none;
      /// PopulateDeviceCombo resets and sets it, and UpdateDeviceName uses it to decide whether to
      /// ask the user before accepting the selection.
      /// </summary>
      private int invalidCDROMIndex = -1;
      /// <summary>
      /// The bare device name behind the unavailable entry; this, not the decorated combo text, is
      /// what gets written into the backing when that entry is chosen.
      /// </summary>
      private string invalidCDROMName = string.Empty;
      /// <summary>
      /// Decorated text of the unavailable entry, built from the DeviceUnavailable format; unlike
      /// the index and name above it is not reset when the combo is rebuilt, so later calls can
      /// compare combo text against it.
      /// </summary>
      private string invalidCDROMComboItemText = string.Empty;
      // This variable is used to indicate the device user approved to use and save. The approved device need override
      // like 'xxxx (unavailable)'
      private string invalidCDROMComboItemApprovedText = string.Empty;
      #region GUI variables
      /// <summary>
      /// The three radio buttons sit in mGrpBacking, so checking one unchecks the others, and all
      /// three feed DeviceTypeClicked.
      /// </summary>
      private System.Windows.Forms.RadioButton mRadFile;
      private System.Windows.Forms.RadioButton mRadNone;
      private System.Windows.Forms.RadioButton mRadHost;
      private System.Windows.Forms.TextBox mTxtISO;
      private System.Windows.Forms.Button mButBrowse;
      private System.Windows.Forms.ComboBox mCmbDevice;
      private System.Windows.Forms.GroupBox mGrpNode;
      private System.Windows.Forms.GroupBox mGrpBacking;
      private System.Windows.Forms.ComboBox mCmbIDE;
      private System.Windows.Forms.RadioButton mRadIDE;
      #endregion 
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components;

      // Are we really an IDE?
      Vmomi.Vm.Device.VirtualCdromOption mOptIDE = null;

      // Do we support an ISO backing?
      bool mSupportFile = false;

      // Do we support a passthrough backing?
      bool mSupportPassthrough = false;

      // Does the VM have the 'Device Not Found' host device backing
      bool mHasDeviceNotFound = false;

      /// <summary>
      /// Same device as the base class holds, cast to VirtualCdrom; read by the typed check in
      /// Deactivate.
      /// </summary>
      Vmomi.Vm.Device.VirtualCdrom mCdrom;
      /// <summary>
      /// Set by CheckDeviceStatus; false when the device has no controller key or its controller is
      /// not an IDE controller. It gates the bus node combo and the plug-and-play test in
      /// EnableItems.
      /// </summary>
      bool mIsIDE;

      /// <summary>
      /// True for any VirtualCdrom whatever its controller or backing; those are judged later in
      /// CheckDeviceStatus.
      /// </summary>
      public static bool HandlesDevice(Vmomi.Vm.Device.VirtualDevice dev)
      {
         return (dev is Vmomi.Vm.Device.VirtualCdrom);
      }

      /// <summary>
      /// Always true; when the VM is not powered off, EnableItems still decides whether the bus
      /// node group can be used.
      /// </summary>
      public override bool HotEditable
      {
         get { return true; }
      }

      /// <summary>
      /// Builds the controls without a device, so mCdrom stays null.
      /// </summary>
      public HPCdrom()
      {
         InitializeComponent();
         mHelpID = "HelpBrowser_ConfigEditor_HPCdrom";
      }

      /// <summary>
      /// The cast throws InvalidCastException for a device that is not a VirtualCdrom;
      /// HandlesDevice is the matching test.
      /// </summary>
      public HPCdrom(ConfigEditor ce, Vmomi.Vm.Device.VirtualDevice device)
         : base(ce, device)
      {
         mCdrom = (Vmomi.Vm.Device.VirtualCdrom)device;
         InitializeComponent();
         mHelpID = "HelpBrowser_ConfigEditor_HPCdrom";
      }

      /// <summary>
      /// Flags are reset first so a rescan never keeps results from an earlier environment.
      /// </summary>
      public override void ScanOptions()
      {
         mOptIDE = null;
         mSupportFile = false;
         mSupportPassthrough = false;
         // If several CD-ROM options name an IDE controller, the last one in the list wins.
         foreach (Vmomi.Vm.Device.VirtualDeviceOption device in mCE.Options.HardwareOptions.VirtualDeviceOption)
         if (device is Vmomi.Vm.Device.VirtualCdromOption)
         {
            Vmomi.Vm.Device.VirtualCdromOption opt = (Vmomi.Vm.Device.VirtualCdromOption)device;

            // IsAssignableFrom also counts subclasses of VirtualIDEController as IDE.
            bool isIDE = typeof(Vmomi.Vm.Device.VirtualIDEController).IsAssignableFrom(opt.ControllerType);
            if (isIDE)
            {
               mOptIDE = opt;
            }
         }

         if (mOptIDE == null)
         {
            Log.Trace("CDROM: Found no options.");
         }
         else
         {
            // The backing flags come only from the IDE option; with no IDE option both stay false.
            foreach (Vmomi.Vm.Device.VirtualDeviceOption.BackingOption opt in mOptIDE.BackingOption_)
            {
               if (opt is Vmomi.Vm.Device.VirtualCdromOption.IsoBackingOption)
               {
                  mSupportFile = true;
               }
               else if (opt is Vmomi.Vm.Device.VirtualCdromOption.PassthroughBackingOption)
               {
                  mSupportPassthrough = true;
               }
            }

            if (!mSupportFile && !mSupportPassthrough)
            {
               Log.Trace("CDROM: No backings found!");
            }
         }
         base.ScanOptions();
      }

      /// <summary>
      /// Stops at the first mismatch, checking controller before backing, and sets mStatus without
      /// calling the base check. For example an IDE device with an ISO backing, in an environment
      /// whose IDE option has no IsoBackingOption, ends as UnsupportedBacking. A null backing (no
      /// media) passes every backing test. mOptIDE and the support flags come from ScanOptions, so
      /// it must run first or every IDE device reads as UnsupportedController.
      /// </summary>
      public override void CheckDeviceStatus()
      {
         mIsIDE = mDevice.ControllerKey.HasValue && mCE.IsIDEController(mDevice.ControllerKey.Value);
         if (mIsIDE)
         {
            if (mOptIDE == null)
            {
               Log.Trace("CDROM: VM uses IDE but environment doesn't support that");
               mStatus = HardwarePage.DeviceStatus.UnsupportedController;
               return;
            }
         }
         else
         {
            Log.Trace("CDROM: VM uses a controller not IDE");
            mStatus = HardwarePage.DeviceStatus.UnsupportedController;
            return;
         }

         if (mDevice.Backing is Vmomi.Vm.Device.VirtualCdrom.IsoBackingInfo)
         {
            if (!mSupportFile)
            {
               Log.Trace("CDROM: VM uses ISO backing but environment doesn't support that");
               mStatus = HardwarePage.DeviceStatus.UnsupportedBacking;
               return;
            }
         }
         else if (mDevice.Backing is Vmomi.Vm.Device.VirtualCdrom.PassthroughBackingInfo)
         {
            if (!mSupportPassthrough)
            {
               Log.Trace("CDROM: VM uses passthrough backing but environment doesn't support that");
               mStatus = HardwarePage.DeviceStatus.UnsupportedBacking;
               return;
            }
         }
         else if (mDevice.Backing != null)
         {
            Log.Trace("CDROM: VM uses an unrecognized backing");
            mStatus = HardwarePage.DeviceStatus.UnsupportedBacking;
            return;
         }

         base.CheckDeviceStatus();
      }

      public override string NewDeviceName()
      {
         return PluginResource.CfgEdit_HPCdrom_NewLabel;
      }

      /// <summary>
      /// Gets new config object indicating our state, initializes GUI.
      /// </summary>
      /// <param name="token"></param>
      public override void Activate(object token)
      {
         // Muted after base.Activate so that checking radio buttons, filling combos and setting
         // text below do not run UpdateBacking, UpdateDeviceName or MarkDirty.
         base.Activate(token);
         mIsActivated = false;

         // Cleared before reading the backing so an earlier activation cannot leave it set.
         mHasDeviceNotFound = false;

         Vmomi.Vm.Device.VirtualDevice.BackingInfo backing = mDevice.Backing;

         if (backing is Vmomi.Vm.Device.VirtualCdrom.IsoBackingInfo)
         {
            mRadFile.Checked = true;
            Vmomi.Vm.Device.VirtualCdrom.IsoBackingInfo isoBacking = backing as Vmomi.Vm.Device.VirtualCdrom.IsoBackingInfo;
            mTxtISO.Text = isoBacking.FileName;
            mTxtISO.Enabled = true;
         }
         else if (backing is Vmomi.Vm.Device.VirtualCdrom.PassthroughBackingInfo)
         {
            mRadHost.Checked = true;
            Vmomi.Vm.Device.VirtualCdrom.PassthroughBackingInfo pBacking = backing as Vmomi.Vm.Device.VirtualCdrom.PassthroughBackingInfo;
            // Must be decided before PopulateDeviceCombo, which reads the flag to place the
            // not-found entry at index 0.
            if (pBacking.DeviceName == deviceNotFoundName)
            {
               mHasDeviceNotFound = true;
            }
            PopulateDeviceCombo(pBacking.DeviceName);
         }
         else if (backing == null)
         {
            mRadNone.Checked = true;
         }
         else
         {
            // Any other backing type leaves the radio buttons as they were.
            VpxDebug.Assert(false, "Hey, this CDROM backing is bogus (" + backing.GetType().ToString() + ")");
         }

         // Uses mIsIDE from CheckDeviceStatus.
         PopulateBusNodes();

         // Events resume only after every control is filled; EnableItems then applies the enabled
         // states.
         mIsActivated = true;
         EnableItems();
      }

      /// <summary>
      /// BusNodeChanged later uses ReallyChanged to tell this fill apart from a user's change.
      /// </summary>
      protected void PopulateBusNodes()
      {
         mCmbIDE.Enabled = mIsIDE;
         if (mIsIDE)
         {
            mCE.mBmgrIDE.FillDropdown(mCmbIDE, true, mDevice);
         }
      }

      /// <summary>
      /// Rebuilds the host device list and selects the entry for deviceName, returning whether that
      /// entry is a real device. Items are: the not-found entry when flagged, then each name in
      /// mCE.Target.CdRom, then a placeholder if nothing was added. An unmatched name is appended
      /// as an unavailable entry: with hosts "A", "B" and name "C" the items become A, B and the
      /// formatted text for C, invalidCDROMIndex becomes 2, invalidCDROMName "C", and the result is
      /// false.
      /// </summary>
      protected bool PopulateDeviceCombo(string deviceName)
      {
         // Empty the invalid items when we populate the combobox to avoid that customer edit vmx to make some devices not usable.
         // Then even if we reopen the CDROM page, we can see the invalid items.
         // In fact, invalidCDROMIndex and invalidCDROMName are supposed to be cleared when we switch to others pages, but they are
         // not impactive now. 
         invalidCDROMIndex = -1;
         bool isAvailable = true;
         // Kept so the branch at 310 can restore the name when the caller passes back the
         // unavailable entry's own text.
         string old = invalidCDROMName;
         invalidCDROMName = string.Empty;
         mCmbDevice.Items.Clear();
         VpxDebug.Assert(!(mDevice.Backing is Vmomi.Vm.Device.VirtualDevice.RemoteDeviceBackingInfo), "RemoteDevice not expected.");
         if (mHasDeviceNotFound && deviceName == deviceNotFoundName)
         {
            mCmbDevice.Items.Add(deviceNotFoundText);
         }

         // Host names are listed only when mDevice.Backing is a DeviceBackingInfo.
         if (mDevice.Backing is Vmomi.Vm.Device.VirtualDevice.DeviceBackingInfo)
         {
            foreach (Vmomi.Vm.CdromInfo info in mCE.Target.CdRom)
            {
               mCmbDevice.Items.Add(info.Name);
            }

            // The placeholder keeps the list non-empty so index 0 is always a valid selection
            // here.
            if (mCmbDevice.Items.Count < 1)
            {
               mCmbDevice.Items.Add(PluginResource.VMConfig_HPCdrom_NoDevicesAvailable);
            }
         }
         else
         {
            VpxDebug.Assert(false, "PopulateDeviceCombo called when backing is not a host device backing.");
         }

         int i;
         if (mHasDeviceNotFound && deviceName == deviceNotFoundName)
         {
            i = 0;
         }
         else if (deviceName == string.Empty)
         {
            i = 0;
         }
         else
         {
            // FindStringExact returns -1 when no item matches, which leads to the appended
            // unavailable entry below.
            i = mCmbDevice.FindStringExact(deviceName);
         }

         if (deviceName == String.Empty && mHasDeviceNotFound)
         {
            mCmbDevice.SelectedIndex = 0;
            isAvailable = false;
         }
         else if (deviceName == PluginResource.VMConfig_HPCdrom_NoDevicesAvailable)
         {
            // The placeholder text passed back in is treated as unavailable instead of being
            // appended a second time.
            mCmbDevice.SelectedIndex = 0;
            isAvailable = false;
         }
         else if (i > -1)
         {
            // Setting SelectedIndex raises SelectedIndexChanged, which reaches UpdateDeviceName
            // whenever mIsActivated is true, as when UpdateBacking calls this method.
            mCmbDevice.SelectedIndex = i;
            isAvailable = true;
         }
         else
         {
            // When we populate the cdrom page, if we find the userOntion device is not available anymore, we need add it to the end of 
            // the comboBox, and tell the user the user option device is unavailable.
            // We need record the invalid index in ComboBox, the invalid device name and the label name is going to display.
            // we will not add another one to the comboBox if we find the exact same device name accurs.
            // We will add the new one when switching to the cdrom page from other pages. Because the old invalid items will be cleared.
            if (deviceName != invalidCDROMComboItemText || invalidCDROMComboItemText == string.Empty)
            {
               invalidCDROMComboItemText = String.Format(PluginResource.VMConfig_HPCdrom_DeviceUnavailable, deviceName);
               invalidCDROMName = deviceName;
               isAvailable = false;
            }
            else
            {
               isAvailable = true;
               invalidCDROMName = old;
            }
            string item = invalidCDROMComboItemText;              
            // Items.Add returns the new item's index, which is the last position.
            invalidCDROMIndex = mCmbDevice.Items.Add(item);
            mCmbDevice.SelectedIndex = invalidCDROMIndex;
         }

         return isAvailable;
      }

      protected void EnableItems()
      {         
         // ^ binds tighter than ||, so this holds when the file radio is checked or exactly one of
         // the none and host radios is.
         VpxDebug.Assert(mRadFile.Checked || mRadNone.Checked ^ mRadHost.Checked);

         // Backings the environment does not offer cannot be chosen; the browse button is kept
         // disabled.
         mRadFile.Enabled = mSupportFile;
         mRadHost.Enabled = mSupportPassthrough;

         mCmbDevice.Enabled = mRadHost.Checked && mRadHost.Enabled;
         mTxtISO.Enabled = mRadFile.Checked;
         mButBrowse.Enabled = false;

         // While powered off the bus node group is left as it is; otherwise an IDE device allows
         // it only if the IDE option is plug-and-play, and a non-IDE device leaves it enabled.
         if (mCE.VMPowerState != Vmomi.VirtualMachine.PowerState.poweredOff)
         {
            bool enable = true;

            if (enable && mIsIDE)
            {
               enable &= mOptIDE.PlugAndPlay;
            }

            mGrpNode.Enabled = enable;
         }
      }

      /// <summary>
      /// To be run when we need to determine the config data from changes in the GUI.
      /// </summary>
      protected void UpdateBacking()
      {
         // The backing is left untouched while the VM is suspended.
         if (mCE.VMPowerState == Vmomi.VirtualMachine.PowerState.suspended)
         {
            // Nothing else runs here, so EnableItems is not reapplied either.
            return;
         }

         // Maps the checked radio to a backing type: file gives ISO, host gives passthrough, none
         // leaves null.
         System.Type backingType = null;

         if (mRadFile.Checked)
         {
             backingType = typeof(Vmomi.Vm.Device.VirtualCdrom.IsoBackingInfo);
         }
         else if (mRadHost.Checked)
         {
             backingType = typeof(Vmomi.Vm.Device.VirtualCdrom.PassthroughBackingInfo);
         }
         else
         {
             VpxDebug.Assert(mRadNone.Checked);
         }

         if (backingType == null)
         {
            // Choosing none drops the backing entirely and always marks the page dirty.
            mDevice.Backing = null;
            mCE.MarkDirty(mToken);
            mCE.UpdateSummary(mToken);
            EnableItems();
            return;
         }

         // With no backing yet, a fresh instance is created and filled from the controls. For
         // host, index 0 with the not-found flag gives deviceNotFoundName, the unavailable entry
         // maps back to invalidCDROMName, and any other non-empty text is used as is; the combo is
         // then rebuilt around that name.
         if (mDevice.Backing == null)
         {
            mCE.MarkDirty(mToken);
            Vmomi.Vm.Device.VirtualDevice.BackingInfo backing = (Vmomi.Vm.Device.VirtualDevice.BackingInfo)ConfigHelpers.NewInstanceOf(backingType);
            mDevice.Backing = backing;
            if (mRadHost.Checked)
            {
               Vmomi.Vm.Device.VirtualCdrom.PassthroughBackingInfo pBacking = backing as Vmomi.Vm.Device.VirtualCdrom.PassthroughBackingInfo;
               if (mHasDeviceNotFound && (mCmbDevice.SelectedIndex == 0))
               {
                  pBacking.DeviceName = deviceNotFoundName;
               }
               else if (mCmbDevice.Text != string.Empty)
               {
                  //If the one selected is invalid combo item, use the invalidText instead of the combo item text
                  if (mCmbDevice.Text == invalidCDROMComboItemText)
                  {
                     pBacking.DeviceName = invalidCDROMName;
                  }
                  else
                  {
                     pBacking.DeviceName = mCmbDevice.Text;
                  }
               }
               mCE.MarkDirty(mToken);
               PopulateDeviceCombo(pBacking.DeviceName);
               mCE.UpdateSummary(mToken);
            }
            else
            {
               VpxDebug.Assert(mRadFile.Checked);
               Vmomi.Vm.Device.VirtualCdrom.IsoBackingInfo iBacking = backing as Vmomi.Vm.Device.VirtualCdrom.IsoBackingInfo;
               iBacking.FileName = mTxtISO.Text;
               mCE.MarkDirty(mToken);
               mCE.UpdateSummary(mToken);
            }
            EnableItems();
            return;
         }

         // A change of type replaces the backing with a new instance, dropping the old file or
         // device name; the code below then fills it from the controls.
         if (backingType != mDevice.Backing.GetType())
         {
            mCE.MarkDirty(mToken);
            Vmomi.Vm.Device.VirtualDevice.BackingInfo newBacking = (Vmomi.Vm.Device.VirtualDevice.BackingInfo)ConfigHelpers.NewInstanceOf(backingType);
            mDevice.Backing = newBacking;
         }

         Vmomi.Vm.Device.VirtualDevice.BackingInfo i = mDevice.Backing;
         if (i is Vmomi.Vm.Device.VirtualCdrom.PassthroughBackingInfo)
         {
            VpxDebug.Assert(mRadHost.Checked);
            Vmomi.Vm.Device.VirtualCdrom.PassthroughBackingInfo pBacking = i as Vmomi.Vm.Device.VirtualCdrom.PassthroughBackingInfo;
            // Written only when the combo differs from the stored name or is empty, so unchanged
            // selections do not rebuild the combo; the unavailable entry maps back to the bare
            // name, keeping the decorated text out of the backing.
            if ((pBacking.DeviceName != mCmbDevice.Text) || (mCmbDevice.Text == string.Empty))
            {
               if (mHasDeviceNotFound && (mCmbDevice.SelectedIndex == 0))
               {
                  pBacking.DeviceName = deviceNotFoundName;
               }
               else if (mCmbDevice.Text == invalidCDROMComboItemText)
               {
                  pBacking.DeviceName = invalidCDROMName;
               }
               else
               {
                  pBacking.DeviceName = mCmbDevice.Text;
               }
               mCE.MarkDirty(mToken);
               //Init value for mCmbDevice Combox Items
               PopulateDeviceCombo(pBacking.DeviceName);
            }
            mCE.UpdateSummary(mToken);
         }
         else
         {
            VpxDebug.Assert(mDevice.Backing is Vmomi.Vm.Device.VirtualCdrom.IsoBackingInfo);
            Vmomi.Vm.Device.VirtualCdrom.IsoBackingInfo iBacking = mDevice.Backing as Vmomi.Vm.Device.VirtualCdrom.IsoBackingInfo;
            // The file name is copied as typed, untrimmed; Deactivate checks the trimmed text.
            if (iBacking.FileName != mTxtISO.Text)
            {
               iBacking.FileName = mTxtISO.Text;
               mCE.MarkDirty(mToken);
            }

            mCE.UpdateSummary(mToken);
         }

         EnableItems();
      }

      /// <summary>
      /// Runs on a combo selection. The not-found entry gives deviceNotFoundName and an entry the
      /// user has already approved gives invalidCDROMName. Picking the unavailable entry asks
      /// first: Yes records its text as approved so reselecting it does not ask again, while No
      /// puts the selection back on the backing's current name, or the first item, and leaves the
      /// backing unchanged. The backing is written and the page marked dirty only if the name
      /// differs.
      /// </summary>
      protected void UpdateDeviceName()
      {
         VpxDebug.Assert(mRadHost.Checked);

         Vmomi.Vm.Device.VirtualDevice.DeviceBackingInfo deviceBacking = mDevice.Backing as Vmomi.Vm.Device.VirtualDevice.DeviceBackingInfo;
         string name;
         if (mHasDeviceNotFound && (mCmbDevice.SelectedIndex == 0))
         {
            name = deviceNotFoundName;
         }
         else if (mCmbDevice.Text == invalidCDROMComboItemApprovedText)
         {
            name = invalidCDROMName;
         }
         else
         {
            name = mCmbDevice.Text;
            if (invalidCDROMIndex != -1 && mCmbDevice.SelectedIndex == invalidCDROMIndex)
            {
               string caption = PluginResource.VMConfig_HPCdrom_DeviceUnavailableWarningCaption;
               string message = string.Format(PluginResource.VMConfig_HPCdrom_DeviceUnavailableWarning, invalidCDROMName);
               if (Dialogs.ShowWarning(message, caption, MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button1) == DialogResult.Yes)
               {
                  //Use set new flag to indicate the user approved to use the invalid device
                  invalidCDROMComboItemApprovedText = mCmbDevice.Text;
                  name = invalidCDROMName;
               }
               else
               {
                  // Events are muted so resetting the selection does not re-enter this method and
                  // ask again.
                  mIsActivated = false;
                  int j = mCmbDevice.FindStringExact(deviceBacking.DeviceName);
                  if (j < 0 && mCmbDevice.Items.Count > 0)
                  {
                     j = 0;
                  }
                  // With an empty list j stays -1, which clears the selection.
                  mCmbDevice.SelectedIndex = j;
                  mIsActivated = true;
                  mCmbDevice.Select();
                  return;
               }
            }
         }
         
         if (deviceBacking.DeviceName != name)
         {
            deviceBacking.DeviceName = name;
            mCE.MarkDirty(mToken);
            mCE.UpdateSummary(mToken);
         }
      }
      /// <summary>
      /// Saves our config data
      /// </summary>
      public override bool Deactivate()
      {
         // Text edits only mark the page dirty, so UpdateBacking flushes the typed path into the
         // backing before it is checked. A blank or whitespace-only path, or host mode with
         // nothing selected, shows an error and returns false without calling base.Deactivate;
         // none goes straight to the base.
         if (mRadFile.Checked)
         {
            UpdateBacking();
            VpxDebug.Assert(((Vmomi.Vm.Device.VirtualDevice)mCdrom).Backing is Vmomi.Vm.Device.VirtualCdrom.IsoBackingInfo, "Hey, mRadFile is checked but the backing isn't an ISO!");

            string path = mTxtISO.Text.Trim();
            if (path == string.Empty)
            {
              Dialogs.ShowError(PluginResource.VMConfig_HPCdrom_PathToTheISOImage, PluginResource.VMConfig_HPCdrom_ConfigureCDROM);
               return false;
            }
         }
         else if (mRadHost.Checked && mCmbDevice.SelectedIndex < 0)
         {
           Dialogs.ShowError(PluginResource.CfgEdit_HPCdrom_NoDevice, PluginResource.CfgEdit_HPCdrom_HostDevice);
            return false;
         }

         bool ret = base.Deactivate();
         return ret;
      }

      /// <summary>
      /// Cleanup resources
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         // Disposes the designer container only for an explicit dispose, then the base class.
         if (disposing)
         {
            if (components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose(disposing);
      }

      #region Windows Form Designer generated code
      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HPCdrom));
         this.mGrpBacking = new System.Windows.Forms.GroupBox();
         this.mRadNone = new System.Windows.Forms.RadioButton();
         this.mRadHost = new System.Windows.Forms.RadioButton();
         this.mCmbDevice = new System.Windows.Forms.ComboBox();
         this.mRadFile = new System.Windows.Forms.RadioButton();
         this.mButBrowse = new System.Windows.Forms.Button();
         this.mTxtISO = new System.Windows.Forms.TextBox();
         this.mGrpNode = new System.Windows.Forms.GroupBox();
         this.mCmbIDE = new System.Windows.Forms.ComboBox();
         this.mRadIDE = new System.Windows.Forms.RadioButton();
         this.mGrpBacking.SuspendLayout();
         this.mGrpNode.SuspendLayout();
         this.SuspendLayout();
         // 
         // mGrpBacking
         // 
         this.mGrpBacking.Controls.Add(this.mRadNone);
         this.mGrpBacking.Controls.Add(this.mRadHost);
         this.mGrpBacking.Controls.Add(this.mCmbDevice);
         this.mGrpBacking.Controls.Add(this.mRadFile);
         this.mGrpBacking.Controls.Add(this.mButBrowse);
         this.mGrpBacking.Controls.Add(this.mTxtISO);
         resources.ApplyResources(this.mGrpBacking, "mGrpBacking");
         this.mGrpBacking.Name = "mGrpBacking";
         this.mGrpBacking.TabStop = false;
         // 
         // mRadNone
         // 
         this.mRadNone.Checked = true;
         resources.ApplyResources(this.mRadNone, "mRadNone");
         this.mRadNone.Name = "mRadNone";
         this.mRadNone.TabStop = true;
         this.mRadNone.CheckedChanged += new System.EventHandler(this.DeviceTypeClicked);
         // 
         // mRadHost
         // 
         resources.ApplyResources(this.mRadHost, "mRadHost");
         this.mRadHost.Name = "mRadHost";
         this.mRadHost.CheckedChanged += new System.EventHandler(this.DeviceTypeClicked);
         // 
         // mCmbDevice
         // 
         this.mCmbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         resources.ApplyResources(this.mCmbDevice, "mCmbDevice");
         this.mCmbDevice.Name = "mCmbDevice";
         this.mCmbDevice.SelectedIndexChanged += new System.EventHandler(this.mCmbDevice_SelectedIndexChanged);
         // 
         // mRadFile
         // 
         resources.ApplyResources(this.mRadFile, "mRadFile");
         this.mRadFile.Name = "mRadFile";
         this.mRadFile.CheckedChanged += new System.EventHandler(this.DeviceTypeClicked);
         // 
         // mButBrowse
         // 
         resources.ApplyResources(this.mButBrowse, "mButBrowse");
         this.mButBrowse.Name = "mButBrowse";
         // 
         // mTxtISO
         // 
         resources.ApplyResources(this.mTxtISO, "mTxtISO");
         this.mTxtISO.Name = "mTxtISO";
         this.mTxtISO.TextChanged += new System.EventHandler(this.mTxtISO_TextChanged);
         // 
         // mGrpNode
         // 
         this.mGrpNode.Controls.Add(this.mCmbIDE);
         this.mGrpNode.Controls.Add(this.mRadIDE);
         resources.ApplyResources(this.mGrpNode, "mGrpNode");
         this.mGrpNode.Name = "mGrpNode";
         this.mGrpNode.TabStop = false;
         // 
         // mCmbIDE
         // 
         this.mCmbIDE.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         resources.ApplyResources(this.mCmbIDE, "mCmbIDE");
         this.mCmbIDE.Items.AddRange(new object[] {
            resources.GetString("mCmbIDE.Items")});
         this.mCmbIDE.Name = "mCmbIDE";
         this.mCmbIDE.SelectedIndexChanged += new System.EventHandler(this.BusNodeChanged);
         // 
         // mRadIDE
         // 
         this.mRadIDE.Checked = true;
         resources.ApplyResources(this.mRadIDE, "mRadIDE");
         this.mRadIDE.Name = "mRadIDE";
         this.mRadIDE.TabStop = true;
         // 
         // HPCdrom
         // 
         this.Controls.Add(this.mGrpNode);
         this.Controls.Add(this.mGrpBacking);
         this.Name = "HPCdrom";
         resources.ApplyResources(this, "$this");
         this.mGrpBacking.ResumeLayout(false);
         this.mGrpBacking.PerformLayout();
         this.mGrpNode.ResumeLayout(false);
         this.ResumeLayout(false);

      }
      #endregion
      /// <summary>
      /// CheckedChanged fires on the button losing the check as well as on the one gaining it;
      /// acting only on the checked one runs UpdateBacking once per switch.
      /// </summary>
      private void DeviceTypeClicked(object sender, System.EventArgs e)
      {
         if (mIsActivated)
         {
            VpxDebug.Assert(sender is RadioButton, "Device Type should be indicated by a click of a RadioButton",
                "It's expected the central point of dispatching DeviceTypeClicked to be a RadioButton" +
                Environment.NewLine + " checked change. That is because UI had 3 radio buttons in a single container.");
            var radioButton = sender as RadioButton;
            if (radioButton.Checked)
            {
               UpdateBacking();
            }
         }
      }

      private void mCmbDevice_SelectedIndexChanged(object sender, System.EventArgs e)
      {
         if (mIsActivated)
         {
            UpdateDeviceName();
         }
      }

      /// <summary>
      /// ReallyChanged separates a user's pick from the fill done in PopulateBusNodes.
      /// DropdownClicked returns false when the chosen node is already taken; the dropdown is then
      /// refilled for this device and the page stays clean.
      /// </summary>
      private void BusNodeChanged(object sender, System.EventArgs e)
      {
         System.Windows.Forms.ComboBox cb = (System.Windows.Forms.ComboBox)sender;

         bool ok;

         BusNodeManager bmgr = null;
         if (mIsIDE)
         {
            VpxDebug.Assert(cb == mCmbIDE);
            bmgr = mCE.mBmgrIDE;
         }

         //
         // Make sure the user changed the value and not just coming
         // through with Activate.
         //
         if (bmgr.ReallyChanged(cb, mDevice))
         {
            ok = bmgr.DropdownClicked(cb, true, mDevice);
            if (!ok)
            {
               Dialogs.ShowError(PluginResource.VMConfig_HPCdrom_BusNodeOccupiedMsg, PluginResource.VMConfig_HPCdrom_BusNodeOccupied);
               bmgr.FillDropdown(cb, true, mDevice);
               return;
            }

            mCE.MarkDirty(mToken);
         }
      }

      /// <summary>
      /// Only marks the page dirty; the file name reaches the backing when UpdateBacking next runs,
      /// such as from Deactivate.
      /// </summary>
      private void mTxtISO_TextChanged(object sender, System.EventArgs e)
      {
         if (mIsActivated)
         {
            mCE.MarkDirty(mToken);
         }
      }

   }

}
