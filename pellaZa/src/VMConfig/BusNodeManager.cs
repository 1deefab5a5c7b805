using System;
using System.Collections;
using System.Windows.Forms;
using VpxClientCommon;

namespace pellaZa.VMConfig
{
   /// <summary>
   /// If I were smart, I would just override the Vmomi data access objects
   /// to copy that data into local constructs as well as fund analysis
   /// methods.  But I'm not.
   /// </summary>
   public class BusNodeManager
   {
      /// <summary>
      /// A positive SCSILimit selects SCSI mode with that many busses; zero or negative selects IDE
      /// mode with two busses.
      /// </summary>
      public BusNodeManager(
         Vmomi.Vm.ConfigSpec spec,
         int SCSILimit,
         bool isHot)
      {
         if (SCSILimit > 0) {
            mIsSCSI = true;
            mMaxBusses = SCSILimit;
         }
         else {
            mIsSCSI = false;
            mMaxBusses = 2;
         }
         mSpec = spec;
         mIsHot = isHot;
         // Builds the bus and unit grid from the spec straight away, so every query below sees the
         // current placement.
         Repopulate();
      }

      /// <summary>
      /// Updates the data structures based off the configuration spec
      /// </summary>
      public void
      Repopulate()
      {
         if (mIsSCSI) {
            // Each SCSI bus gets 64 unit slots and each IDE bus gets 2; the unit number of a
            // device indexes directly into this row.
            mData = new BusArray(mMaxBusses, 64);
         }
         else {
            mData = new BusArray(mMaxBusses, 2);
         }

         // Controllers are placed in a first pass because devices are matched to a bus by
         // controller key in the second pass, and that match needs every controller to be in place
         // already.
         foreach(Vmomi.Vm.Device.VirtualDeviceSpec ds in mSpec.DeviceChange) {

            // Ignore filtered out specs
            if (!mIsHot && ds.Operation_ == Vmomi.Vm.Device.VirtualDeviceSpec.Operation.remove) {
               continue;
            }

            if ((mIsSCSI  && ds.Device is Vmomi.Vm.Device.VirtualSCSIController) ||
               (!mIsSCSI && ds.Device is Vmomi.Vm.Device.VirtualIDEController)) {
               Vmomi.Vm.Device.VirtualController vc = (Vmomi.Vm.Device.VirtualController)ds.Device;
               int bus = vc.BusNumber;
               // Two controllers of the same kind on one bus number would overwrite each other in
               // the grid.
               VpxDebug.Assert(mData[bus].mController == null);
               mData[bus].mController = vc;
            }
         }

         foreach(Vmomi.Vm.Device.VirtualDeviceSpec ds in mSpec.DeviceChange) {
            // Ignore filtered out specs
            if (!mIsHot && ds.Operation_ == Vmomi.Vm.Device.VirtualDeviceSpec.Operation.remove) {
               continue;
            }

            // Only non-controller devices with a controller key take up a unit slot; a device
            // without a key stays off the grid.
            if (ds.Device.ControllerKey != null &&
                !(ds.Device is Vmomi.Vm.Device.VirtualController)) {
               foreach(BusData bd in mData) {
                  if (bd.mController != null &&
                     bd.mController.Key == ds.Device.ControllerKey.Value) {
                     int next = ds.Device.UnitNumber.Value;
                     VpxDebug.Assert(next >= 0);
                     VpxDebug.Assert(next < bd.mUnits.Count);
                     // The unit setter asserts that the device's UnitNumber matches the slot
                     // index, so the two always agree.
                     bd.mUnits[next] = ds.Device;
                  }
               }
            }
         }
      }

      /// <summary>
      /// Finds and returns the virtual device at bus, unit
      /// </summary>
      public Vmomi.Vm.Device.VirtualDevice
      GetDevice(int bus, int unit)
      {
         return mData[bus].mUnits[unit];
      }

      /// <summary>
      /// Removes a device from the list
      /// </summary>
      public void
      RemoveDevice(Vmomi.Vm.Device.VirtualDevice dev)
      {
         // In hot mode the slot stays occupied, so a removed device still blocks its bus and unit.
         if (mIsHot) {
            return;
         }
         Vmomi.Vm.Device.VirtualDeviceSpec ds =
            ConfigHelpers.FindDevice(mSpec.DeviceChange, (int)dev.ControllerKey);
         VpxDebug.Assert(ds != null);
         if (ds == null) {
            return;
         }
         Vmomi.Vm.Device.VirtualController vc = ds.Device as Vmomi.Vm.Device.VirtualController;
         VpxDebug.Assert(vc != null);
         if (vc == null) {
            return;
         }

         int bus = vc.BusNumber;
         int unit = dev.UnitNumber.Value;
         // The device must currently sit in the slot named by its own controller bus and unit
         // number.
         VpxDebug.Assert(mData[bus].mUnits[unit] == dev);
         mData[bus].mUnits[unit] = null;
      }

      /// <summary>
      /// Returns the controller on the specified node.
      /// </summary>
      public Vmomi.Vm.Device.VirtualController
      GetController(int bus)
      {
         return mData[bus].mController;
      }

      /// <summary>
      /// Determines the number of valid controllers available.
      /// </summary>
      public int
      ControllersExtant()
      {
         // IDE always reports both of its busses, whether or not a controller spec exists for
         // them.
         if (!mIsSCSI) {
            /* IDE can't do sub-unit aggregation. */
            return 2;
         }

         int ret = 0;

         foreach(BusData bd in mData) {
            /* SCSI Controllers can agregate items. */
            if (bd.mController != null) {
               ret += 1;
            }
         }

         return ret;
      }

      /// <summary>
      /// Determines the (configuration-time) bus of the control.
      /// </summary>
      public int
      FindBus(Vmomi.Vm.Device.VirtualDevice dev)
      {
         Vmomi.Vm.Device.VirtualDeviceSpec vds =
            ConfigHelpers.FindDevice(mSpec.DeviceChange, (int)dev.ControllerKey);
         if (vds != null) {
            Vmomi.Vm.Device.VirtualController vc =
               (Vmomi.Vm.Device.VirtualController)vds.Device;
            VpxDebug.Assert(vc != null);
            if (mIsSCSI) {
               VpxDebug.Assert(vc is Vmomi.Vm.Device.VirtualSCSIController);
            }
            else {
               VpxDebug.Assert(vc is Vmomi.Vm.Device.VirtualIDEController);
            }
            return vc.BusNumber;
         }
         // A device whose controller is not in the spec gets -100, which callers use to mean no
         // bus is known.
         return (-100);
      }

      /// <summary>
      /// Returns whether or not there is an available node.
      /// </summary>
      public bool
      NodeAvailable()
      {
         return NodeAvailable(false);
      }

      /// <summary>
      /// Returns whether or not there is an available node.
      /// </summary>
      public bool
      NodeAvailable(bool withoutNewController)
      {
         int bus;
         int unit;
         for (bus = 0; bus < mData.Count; bus++) {
            // When withoutNewController is true, busses with no controller yet are skipped, so
            // only existing controllers count.
            if (!withoutNewController || mData[bus].mController != null) {
               for (unit = 0; unit < mData[bus].mUnits.Count; unit++) {
                  // SCSI unit 7 never counts as a free node.
                  if (!mIsSCSI || unit != 7) {
                     if (mData[bus].mUnits[unit] == null) {
                        return true;
                     }
                  }
               }
            }
         }
         return false;
      }

      /// <summary>
      /// Causes the node manager to attempt to honor the explicit fitting of
      /// a controller again.
      /// </summary>
      public bool
      ReinstateDevice(Vmomi.Vm.Device.VirtualDevice dev)
      {
         Vmomi.Vm.Device.VirtualDeviceSpec ds =
            ConfigHelpers.FindDevice(mSpec.DeviceChange, (int)dev.ControllerKey);
         VpxDebug.Assert(ds != null);
         if (ds != null) {
            Vmomi.Vm.Device.VirtualController vc = ds.Device as Vmomi.Vm.Device.VirtualController;
            VpxDebug.Assert(vc != null);
            if (vc != null) {
               int bus = vc.BusNumber;
               int unit = dev.UnitNumber.Value;
               if (mData[bus].mUnits[unit] == null) {
                  mData[bus].mUnits[unit] = dev;
                  return true;
               }
               else if (mIsHot && (mData[bus].mUnits[unit] == dev)) {
                  return true;
               }
            }
         }
         return false;
      }

      /// <summary>
      /// Fills the specified dropdown groups the current bus/unit combination.
      /// Automatically selected the appropriate selection.
      /// </summary>
      public void
      FillDropdown(
         ComboBox box,
         bool allowNewSCSI,
         Vmomi.Vm.Device.VirtualDevice seldev)
      {
         FillDropdown(box, allowNewSCSI, seldev, -1);
      }

      /// <summary>
      /// Fills the specified dropdown groups the current bus/unit combination.
      /// Automatically selected the appropriate selection.
      /// </summary>
      /// <param name="forceunit">
      /// If not -1, defines a specific unit to consider as part of the population.
      /// </param>
      public void
      FillDropdown(
         ComboBox box,
         bool allowNewSCSI,
         Vmomi.Vm.Device.VirtualDevice seldev,
         int forceunit)
      {
         // A forced unit is only meaningful for SCSI.
         VpxDebug.Assert(forceunit < 0 || mIsSCSI);

         BusNodeBoxTag selected = null;
         box.Items.Clear();

         for (int bus = 0; bus < mData.Count; bus++) {
            // IDE lists every bus. SCSI lists a bus that has no controller only when allowNewSCSI
            // is true.
            if (!mIsSCSI || allowNewSCSI || mData[bus].mController != null) {
               for (int unit = 0; unit < mData[bus].mUnits.Count; unit++) {
                  if (mIsSCSI && forceunit >= 0 && unit != forceunit) {
                     continue;
                  }
   
                  Vmomi.Vm.Device.VirtualDevice dev = GetDevice(bus, unit);
   
                  BusNodeBoxTag to = new BusNodeBoxTag(mIsSCSI, bus, unit, dev);
                  box.Items.Add(to);
   
                  // Occupied slots are listed too, so the current device's own slot can be shown
                  // as selected.
                  if (seldev != null && dev == seldev) {
                     selected = to;
                  }
               }
            }
         }

         if (selected != null) {
            box.SelectedItem = selected;
         }
      }

      /// <summary>
      /// Returns whether or not the selected node from the dropdown is different from the current device.
      /// </summary>
      public bool
      ReallyChanged(ComboBox box, Vmomi.Vm.Device.VirtualDevice seldev)
      {
         BusNodeBoxTag selected = (BusNodeBoxTag)box.SelectedItem;
         return selected.CurrentDevice != seldev;
      }

      /// <summary>
      /// Automatically places a device on the first free spot on the highest
      /// enumation of busses.
      /// </summary>
      public bool
      ChooseNode(Vmomi.Vm.Device.VirtualDevice dev)
      {
         return ChooseNode(dev, -1);
      }

      /// <summary>
      /// Automatically places a device on the first free spot on the highest
      /// enumation of busses.
      /// </summary>
      /// <param name="forceunit">
      ///   If not -1, defines which unit to attempt to sit the device on.
      /// </param>
      public bool
      ChooseNode(Vmomi.Vm.Device.VirtualDevice dev, int forceunit)
      {
         for (int bus = 0; bus < mData.Count; bus++) {
            for (int unit = 0; unit < mData[bus].mUnits.Count; unit++) {
               if (forceunit >= 0 && forceunit != unit) {
                  continue;
               }

               if (mData[bus].mUnits[unit] == null) {
                  // A free slot gets a controller key equal to minus the bus number, standing in
                  // for a controller that does not exist yet. Bus 2 gives -2, but bus 0 gives 0.
                  dev.ControllerKey = -bus;
                  dev.UnitNumber = unit;
                  mData[bus].mUnits[unit] = dev;
                  return true;
               }
               else if (mData[bus].mUnits[unit] == dev) {
                  // The device already sits here, so it is re-bound to the real controller, or to
                  // minus the bus number while that controller does not exist yet.
                  dev.ControllerKey = mData[bus].mController == null ?
                     -bus : mData[bus].mController.Key;
                  dev.UnitNumber = unit;
                  mData[bus].mUnits[unit] = dev;
                  return true;
               }
            }
         }
         return false;
      }

      /// <summary>
      /// Used to handle dropdown changing
      /// </summary>
      public bool
      DropdownClicked(
         ComboBox box,
         bool allowNewSCSI,
         Vmomi.Vm.Device.VirtualDevice seldev)
      {
         BusNodeBoxTag selected = (BusNodeBoxTag)box.SelectedItem;
         // The bus is looked up from the device being edited, not from the drop-down choice; -100
         // means its controller is not in the spec.
         int selectedIdx = FindBus(/* Not *the* selected */ seldev);
         VpxDebug.Assert(selectedIdx != -1, PluginResource.CfgEdit_BusNodeManager_NotSCISIIDE);

         int selectedUnit = seldev.UnitNumber.Value;
         Vmomi.Vm.Device.VirtualDeviceSpec ds =
            ConfigHelpers.FindDevice(mSpec.DeviceChange, seldev.Key);
         VpxDebug.Assert(ds.Device == seldev);
         VpxDebug.Assert(ds.Operation_ != Vmomi.Vm.Device.VirtualDeviceSpec.Operation.remove);

         // Choosing the device's own slot changes nothing and counts as success.
         if (selected.CurrentDevice == seldev) {
            VpxDebug.Assert(selected.Bus == selectedIdx);
            VpxDebug.Assert(selected.Unit == selectedUnit);
            return true;
         }

         // A slot held by another device cannot be taken, so the selection is refused.
         if (selected.CurrentDevice != null) {
            return false;
         }

         VpxDebug.Assert(mData[selected.Bus].mUnits[selected.Unit] == null);
         // When not hot, the old slot is freed. In hot mode the old slot stays held.
         if (!mIsHot && selectedIdx != -100) {
            mData[selectedIdx].mUnits[selectedUnit] = null;
         }

         if (mData[selected.Bus].mController == null) {
            // With no controller on the target bus, minus the bus number marks the controller
            // still to be created.
            seldev.ControllerKey = -selected.Bus;
         }
         else {
            seldev.ControllerKey = mData[selected.Bus].mController.Key;
         }
         seldev.UnitNumber = selected.Unit;
         mData[selected.Bus].mUnits[selected.Unit] = seldev;

         // A device spec with no operation becomes an edit, so the move is carried into the spec.
         // An add or a remove is left as it is.
         if (ds.Operation_ == null) {
            ds.Operation_ = Vmomi.Vm.Device.VirtualDeviceSpec.Operation.edit;
         }

         // The drop-down is rebuilt so its entries show the new occupancy and the moved device
         // stays selected.
         FillDropdown(box, allowNewSCSI, seldev);

         return true;
      }

      /// <summary>
      /// Builds a list of valid busses to drop stuff in.
      /// </summary>
      /// <param name="allowNewController">
      /// if false, only controllers that are already in place are allowed.
      /// </param>
      /// <param name="forceunit">
      /// If not -1, defines which unit to consider as part of the population.
      /// </param>
      public ICollection
      GetValidNodesList(bool allowNewController, int forceunit)
      {
         // This is only a starting capacity for the list: one entry per bus when a unit is forced,
         // otherwise fifteen per bus. The list grows as needed.
         ArrayList ret = new ArrayList(forceunit >= 0 ? mMaxBusses : mMaxBusses * 15);

         for (int bus = 0; bus < mData.Count; bus++) {
            if (!mIsSCSI || mData[bus].mController != null || allowNewController) {
               for (int unit = 0; unit < mData[bus].mUnits.Count; unit++) {
                  // Like FillDropdown, a forced unit only filters in SCSI mode.
                  if (mIsSCSI && (forceunit >= 0 && unit != forceunit)) {
                     continue;
                  }

                  Vmomi.Vm.Device.VirtualDevice dev = GetDevice(bus, unit);
                  BusNodeBoxTag to = new BusNodeBoxTag(mIsSCSI, bus, unit, dev);
                  ret.Add(to);
               }
            }
         }
         return ret;
      }

      /// <summary>
      /// Builds a list of valid busses to drop stuff in.
      /// </summary>
      /// <param name="allowNewController">
      /// if false, only controllers that are already in place are allowed.
      /// </param>
      public ICollection
      GetValidNodesList(bool allowNewController)
      {
         return GetValidNodesList(allowNewController, -1);
      }

      /// <summary>
      /// Sets a device to the specified unit from a 
      /// specific set of options.
      /// </summary>
      /// <returns>If setting is successful.</returns>
      public bool
      SetDeviceNode(Vmomi.Vm.Device.VirtualDevice dev, BusNodeBoxTag tag)
      {
         // Placing a device on the slot it already holds succeeds and changes nothing.
         if (mData[tag.Bus].mUnits[tag.Unit] == dev) {
            return true;
         }

         if (mData[tag.Bus].mUnits[tag.Unit] != null) {
            return false;
         }

         // If the configuration has been attached to another VM
         // the controller may not actually be in the device list,
         // so double check the validity.
         if (mData[tag.Bus].mController == null) {
            mData[tag.Bus].mController = new Vmomi.Vm.Device.VirtualSCSIController();
            mData[tag.Bus].mController.Key = -(tag.Bus);
            mData[tag.Bus].mController.BusNumber = (tag.Bus);
         }

         dev.ControllerKey = mData[tag.Bus].mController.Key;
         dev.UnitNumber = tag.Unit;
         mData[tag.Bus].mUnits[tag.Unit] = dev;

         return true;
      }

      /// <summary>
      /// Used to track all the busses in the spec.
      /// </summary>
      protected class BusData
      {
         public BusData(int units)
         {
            mController = null;
            mUnits = new UnitArray(units);
         }

         public Vmomi.Vm.Device.VirtualController mController;
         public UnitArray mUnits;
      }

      /// <summary>
      /// Used to specialize a Unit Array
      /// </summary>
      protected class UnitArray : ArrayList
      {
         public UnitArray(int units)
            : base(units)
         {
            for (int i = 0; i < units; i++) {
               // Filled with nulls so that every unit index is valid and empty from the start.
               base.Add(null);
            }
         }

         /// <summary>
         /// The setter refuses, by assertion, any device whose UnitNumber differs from the index.
         /// </summary>
         public new Vmomi.Vm.Device.VirtualDevice this[int i]
         {
            set {
               VpxDebug.Assert(value == null || value.UnitNumber == i);
               base[i] = value;
            }
            get {
               return (Vmomi.Vm.Device.VirtualDevice)base[i];
            }
         }
      }

      protected class BusArray : ArrayList
      {
         public BusArray(int busses, int units)
            : base(busses)
         {
            for (int i = 0; i < busses; i++) {
               base.Add(new BusData(units));
            }
         }

         public new BusData this[int i]
         {
            get {
               return ((BusData)base[i]);
            }
         }
      }

      /// <summary>
      /// Used to store state in the box tag
      /// </summary>
      public class BusNodeBoxTag
      {
         private bool mIsSCSI;
         private int mBus;
         private int mUnit;
         private Vmomi.Vm.Device.VirtualDevice mDevice;

         public int Bus
         {
            get {
               return mBus;
            }
         }

         public int Unit
         {
            get {
               return mUnit;
            }
         }

         public Vmomi.Vm.Device.VirtualDevice CurrentDevice
         {
            get {
               return mDevice;
            }
         }

         public override string
         ToString()
         {
            string ret = mIsSCSI ? "SCSI (" : "IDE (";
            ret += mBus;
            ret += ":";
            ret += mUnit;
            ret += ") ";

            if (mDevice != null && mDevice.DeviceInfo != null) {
               // An empty label falls back to the device's type name.
               if (mDevice.DeviceInfo.Label != String.Empty) {
                  ret += mDevice.DeviceInfo.Label;
               }
               else {
                  ret += mDevice.GetType().Name;
               }
            }
            return ret;
         }

         public BusNodeBoxTag(
            bool scsi,
            int bus,
            int unit,
            Vmomi.Vm.Device.VirtualDevice dev)
         {
            mIsSCSI = scsi;
            mBus = bus;
            mUnit = unit;
            mDevice = dev;
         }
      }

      protected Vmomi.Vm.ConfigSpec  mSpec;
      protected bool mIsSCSI;
      protected int mMaxBusses;
      protected BusArray mData;
      protected bool mIsHot;
   }

}
