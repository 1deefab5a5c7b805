/*
 * Shows a virtual disk in the configuration editor and lets the user move it to another bus node.
 * ScanOptions finds the SCSI or IDE disk option that matches the disk's controller and records
 * which backing kinds that option supports. CheckDeviceStatus reads those results to reject an
 * unsupported controller or backing, so ScanOptions has to run before it. Activate fills the
 * device-node dropdown from the editor's SCSI or IDE bus manager and shows the disk file, type,
 * used size and maximum size taken from the backing. Dropdown changes go back to the same bus
 * manager, and a successful reassignment marks the editor dirty.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using VirtualInfrastructure;

using VpxClientCommon.Util;


using Vmomi.Vm.Device;
using Vmomi.Option;
using Vmomi.Host;
using static Vmomi.Datastore;
using Vmomi.Vm;
using Dorsalix;
using pellaZa.VMConfig;
using pellaZa;

namespace pellaZa.VMConfig  
{
   /// <summary>
   /// Hardware page for a virtual disk.
   /// </summary>
   public class HPVirtualDisk : HardwarePage
   {
      /// <summary>
      /// Designer-created controls; Activate fills the text box, dropdown and provisioning labels,
      /// and hides grpDiskProv when there is no size information to show.
      /// </summary>
      private TextBox txtDiskFile;
      private ComboBox cmbDeviceNode;
      private GroupBox grpDiskFile;
      private GroupBox grpDeviceNode;
      private GroupBox grpDiskProv;
      private Label mLblDiskTypeValue;
      private Label mLblDiskType;
      private Label mLblProvSizeUnits;
      private Label lblDiskMax;
      private Label lblDiskMaxSize;
      private Label mLblDiskValue;
      /// <summary>
      /// Required designer variable.
      /// </summary>
      private System.ComponentModel.IContainer components = null;

      /// <summary>
      /// Matches any VirtualDisk, subclasses included, by a runtime type test.
      /// </summary>
      public static bool HandlesDevice(VirtualDevice dev)
      {
         return dev is VirtualDisk;
      }

      /// <summary>
      /// A disk on this page cannot be edited while the machine is running.
      /// </summary>
      public override bool HotEditable
      {
         get
         {
             return false;
         }
      }

      #region Variables
      /// <summary>
      /// The edited device seen as a VirtualDisk; the constructor sets it by casting the device.
      /// </summary>
      private VirtualDisk mDisk;
      /// <summary>
      /// Disk options for SCSI and IDE controllers, filled by ScanOptions from the editor's
      /// hardware options.
      /// </summary>
      private VirtualDiskOption mOptSCSI;
      private VirtualDiskOption mOptIDE;
      /// <summary>
      /// Backing kinds supported by the disk option that matches this disk's controller; a null
      /// field means that kind is not supported, and CheckDeviceStatus reports that.
      /// </summary>
      private VhdBackingOption.VhdDifferencingBackingOption mOptDiff;
      private VhdBackingOption.VhdDynamicBackingOption mOptDynamic;
      private VhdBackingOption.VhdFixedBackingOption mOptFixed;
      private VhdBackingOption.RawDiskBackingOption mOptRawDisk;
      /// <summary>
      /// Controller kind of this disk, resolved from its controller key in ScanOptions; both stay
      /// false when the disk has no controller key.
      /// </summary>
      private bool mIsSCSI;
      private bool mIsIDE;
      private enum CapacityUnits
      {
         GB,
         MB,
         KB
      }
      #endregion

      #region Properties
      /// <summary>
      /// Passed to the bus managers as the allow-new flag when filling the dropdown and when
      /// handling a selection; it stays true in this code.
      /// </summary>
      private bool mAllowNewSCSI = true;
      private string mDiskDescription = string.Empty;
      #endregion

      public HPVirtualDisk() : base( )
      {
         InitializeComponent();

         mHelpID = "HelpBrowser_ConfigEditor_HPVirtualDisk";
      }

      /// <summary>
      /// The cast throws InvalidCastException if the device is not a VirtualDisk, so only disk
      /// devices can build this page.
      /// </summary>
      public HPVirtualDisk(ConfigEditor ce, VirtualDevice device) : base(ce, device)
      {
         // This call is required by the Windows.Forms Designer.
         InitializeComponent();

         mDisk = (VirtualDisk)device;

         mHelpID = "HelpBrowser_ConfigEditor_HPVirtualDisk";
      }

      #region HardwarePage overrides

      /// <summary>
      /// The four backing-option fields are cleared on each scan, so a scan against options without
      /// a matching controller leaves them all null.
      /// </summary>
      public override void ScanOptions()
      {
         mOptDiff = null;
         mOptDynamic = null;
         mOptFixed = null;
         mOptRawDisk = null;
         VirtualDiskOption option = null;

         // If several disk options exist for the same controller family, the last one in the list
         // is kept.
         foreach (VirtualDeviceOption deviceOption in mCE.Options.HardwareOptions.VirtualDeviceOption)
         {
            if (deviceOption is VirtualDiskOption)
            {
               option = deviceOption as VirtualDiskOption;

               // If controller type is SCSI controller type
               if (typeof(Vmomi.Vm.Device.VirtualSCSIController).IsAssignableFrom(option.ControllerType))
               {
                  mOptSCSI = option;
               }
               // If controller type is IDE controller type
               else if (typeof(Vmomi.Vm.Device.VirtualIDEController).IsAssignableFrom(option.ControllerType))
               {
                  mOptIDE = option;
               }
            }
         }

         // The controller key is nullable; a disk with no controller counts as neither SCSI nor
         // IDE, which CheckDeviceStatus later reports as an unsupported controller.
         mIsSCSI = (mDevice.ControllerKey != null) ? 
             mCE.IsSCSIController((int)mDevice.ControllerKey) : false;
         mIsIDE  = (mDevice.ControllerKey != null) ? 
             mCE.IsIDEController((int)mDevice.ControllerKey) : false;

         // At most one of these errors is shown, and the scan goes on afterwards so the backing
         // fields are still filled where possible.
         if (mOptSCSI == null && mOptIDE == null)
         {
             // This is a serious error so pop up a message box
             Dialogs.ShowError(PluginResource.VMConfig_HPVirtualDisk_ScsiIdeNotFound);
         }
         else if (mIsSCSI && mOptSCSI == null)
         {
             // This is a serious error so pop up a message box
             Dialogs.ShowError(PluginResource.VMConfig_HPVirtualDisk_ScsiNotSupported);
         }
         else if (mIsIDE && mOptIDE == null)
         {
             // This is a serious error so pop up a message box
             Dialogs.ShowError(PluginResource.VMConfig_HPVirtualDisk_IDENotSupported);
         }
         
         option = null;
         // Backing support is read from the option that matches the disk's own controller; with no
         // match, option stays null and every backing field stays null.
         if (mIsSCSI && mOptSCSI != null)
         {
             option = mOptSCSI;
         }
         else if (mIsIDE && mOptIDE != null)
         {
             option = mOptIDE;
         }

         if (option != null)
         {
             // A backing option that is none of the four handled kinds is ignored here.
             foreach (VirtualDeviceOption.BackingOption backingOption in option.BackingOption_)
             {
                 if (backingOption is VhdBackingOption.VhdDifferencingBackingOption)
                 {
                     mOptDiff = backingOption as VhdBackingOption.VhdDifferencingBackingOption;
                 }
                 else if (backingOption is VhdBackingOption.VhdDynamicBackingOption)
                 {
                     mOptDynamic = backingOption as VhdBackingOption.VhdDynamicBackingOption;
                 }
                 else if (backingOption is VhdBackingOption.VhdFixedBackingOption)
                 {
                     mOptFixed = backingOption as VhdBackingOption.VhdFixedBackingOption;
                 }
                 else if (backingOption is VhdBackingOption.RawDiskBackingOption)
                 {
                     mOptRawDisk = backingOption as VhdBackingOption.RawDiskBackingOption;
                 }
             }
         }

         // The base scan runs last, after this page's fields are set.
         base.ScanOptions();
      }

      /// <summary>
      /// Runs after the base checks and keeps the first failure: controller problems are reported
      /// before backing problems, and each failing branch returns at once.
      /// </summary>
      public override void CheckDeviceStatus()
      {
         base.CheckDeviceStatus();

         // If something during our checks fails, we just return. 
         if (mStatus != DeviceStatus.OK)
         {
             return;
         }

         //
         // if controller is SCSI
         if (mIsSCSI)
         {
            if (mOptSCSI == null)
            {
               mStatus = DeviceStatus.UnsupportedController;
               return;
            }
         }
         //
         // else if controller is IDE
         else if (mIsIDE)
         {
            if (mOptIDE == null)
            {
               mStatus = DeviceStatus.UnsupportedController;
               return;
            }
         }
         //
         // else is not SCSI or IDE
         else
         {
            // A disk whose controller is neither SCSI nor IDE is shown an error and marked as an
            // invalid setting, not as an unsupported controller.
            Dialogs.ShowError(PluginResource.VMConfig_HPVirtualDisk_UnsupportedController);
            mStatus = DeviceStatus.InvalidSetting;
            return;
         }

         // Disk may not have a backing yet so nothing to check!
         // e.g. When user creates a new disk.
         if (mDevice.Backing == null)
         {
            return;
         }

         // if backing is a differencing VHD
         if (mDevice.Backing is VhdDifferencingBackingInfo)
         {
            if (mOptDiff == null)
            {
               Dialogs.ShowError(PluginResource.VMConfig_HPVirtualDisk_VhdDifferencingNotSupported);
               mStatus = DeviceStatus.UnsupportedBacking;
               return;
            }
         }
         // else if backing is a dynamic VHD
         else if (mDevice.Backing is VhdDynamicBackingInfo)
         {
            if (mOptDynamic == null)
            {
               Dialogs.ShowError(PluginResource.VMConfig_HPVirtualDisk_VhdDynamicNotSupported);
               mStatus = DeviceStatus.UnsupportedBacking;
               return;
            }
         }
         // else if backing is a fixed VHD
         else if (mDevice.Backing is VhdFixedBackingInfo)
         {
            if (mOptFixed == null)
            {
               Dialogs.ShowError(PluginResource.VMConfig_HPVirtualDisk_VhdFixedNotSupported);
               mStatus = DeviceStatus.UnsupportedBacking;
               return;
            }
         }
         // else if backing is a raw disk
         else if (mDevice.Backing is RawDiskBackingInfo)
         {
            if (mOptRawDisk == null)
            {
               Dialogs.ShowError(PluginResource.VMConfig_HPVirtualDisk_RawDiskNotSupported);
               mStatus = DeviceStatus.UnsupportedBacking;
               return;
            }
         }
         // else
         else
         {
            // Any other backing type is named in the message through its runtime class name.
            string msg = String.Format(
               PluginResource.VMConfig_HPVirtualDisk_UnsupportedBacking, 
               mDevice.Backing.GetType().Name);
         
            Dialogs.ShowError(msg);
            mStatus = DeviceStatus.UnsupportedBacking;
         }
      }
      #endregion  

      #region Constrain overrides
      /// <summary>
      /// Adds no privilege checks of its own.
      /// </summary>
      public override void CheckPrivileges()
      {
      }
      #endregion

      public override HardwareRemoveType RemoveType
      {      
         get
         {
            // Removing this device deletes it, not only detaches it.
            return HardwareRemoveType.RemoveDelete;
         }
      }      
      #region UI display/dismiss overrides

      public override string NewDeviceName()
      {
          return PluginResource.CfgEdit_HPVirtualDisk_NewLabel; 
      }

      /// <summary>
      /// mIsActivated is cleared while the controls are filled and set again once the page shows
      /// the current device.
      /// </summary>
      public override void Activate(object token)
      {
         base.Activate(token);
         mIsActivated = false;

         // Any disk that is not on a SCSI controller, IDE or neither, gets its dropdown filled by
         // the IDE bus manager.
         if (mIsSCSI)
         {
             mCE.mBmgrSCSI.FillDropdown(cmbDeviceNode, mAllowNewSCSI, mDevice);
         }
         else
         {
             mCE.mBmgrIDE.FillDropdown(cmbDeviceNode, true, mDevice);
         }

         long maxDiskSize = 0;

         // A new disk has no backing yet, so the file box is left empty and the size group is
         // hidden.
         if (mDevice.Backing == null)
         {
            txtDiskFile.Text = string.Empty;
            grpDiskProv.Visible = false;
         }
         else
         {
            VhdDifferencingBackingInfo backInfo;
            VhdDynamicBackingInfo backInfo2;
            VhdFixedBackingInfo backInfo3;
            // if backing is a differencing VHD
            if (mDevice.Backing is VhdDifferencingBackingInfo)
            {
               backInfo = mDevice.Backing as VhdDifferencingBackingInfo;

               txtDiskFile.Text = backInfo.Connection;
               
               grpDiskProv.Visible = true;
               mLblDiskTypeValue.Text = PluginResource.CfgEdit_HPVirtualDisk_DifferencingType;
               mLblDiskValue.Text = GetDiskValue((long)backInfo.SpaceUsedInByte);
               // MaxInternalSize is in bytes and -1 means unknown; otherwise it is shown in GB,
               // for example 10737418240 / 1048576 / 1024 = 10.00.
               maxDiskSize = (long)backInfo.MaxInternalSize;
               if (maxDiskSize == -1)
               {
                  lblDiskMax.Text = PluginResource.CfgEdit_HPVirtualDisk_NA;
               }
               else
               {
                  lblDiskMax.Text = 
                     String.Format(PluginResource.CfgEdit_HPVirtualDisk_MaxDiskSize, (maxDiskSize / 1048576.0 / 1024.0).ToString("#0.00"));                  
                  }
               }
            // else if backing is a dynamic VHD
            else if (mDevice.Backing is VhdDynamicBackingInfo)
            {
               backInfo2 = mDevice.Backing as VhdDynamicBackingInfo;

               txtDiskFile.Text = backInfo2.Connection;
               grpDiskProv.Visible = true;
               mLblDiskTypeValue.Text = PluginResource.CfgEdit_HPVirtualDisk_DynamicType;
               mLblDiskValue.Text = GetDiskValue((long)backInfo2.SpaceUsedInByte);
               maxDiskSize = (long)backInfo2.MaxInternalSize;
               if (maxDiskSize == -1)
               {
                  lblDiskMax.Text = PluginResource.CfgEdit_HPVirtualDisk_NA;
               }
               else
               {
                  lblDiskMax.Text = 
                     String.Format(PluginResource.CfgEdit_HPVirtualDisk_MaxDiskSize, (maxDiskSize / 1048576.0 / 1024.0).ToString("#0.00"));

               }
            }
            // else if backing is a fixed VHD
            else if (mDevice.Backing is VhdFixedBackingInfo)
            {
               backInfo3 = mDevice.Backing as VhdFixedBackingInfo;

               txtDiskFile.Text = backInfo3.Connection;
               grpDiskProv.Visible = true;
               mLblDiskTypeValue.Text = PluginResource.CfgEdit_HPVirtualDisk_FixedType;
               // A fixed VHD shows its maximum internal size as its size value as well as its
               // maximum.
               mLblDiskValue.Text = GetDiskValue((long)backInfo3.MaxInternalSize);
               maxDiskSize = (long)backInfo3.MaxInternalSize;
               if (maxDiskSize == -1)
               {
                  lblDiskMax.Text = PluginResource.CfgEdit_HPVirtualDisk_NA;
               }
               else
               {
                  lblDiskMax.Text = 
                     String.Format(PluginResource.CfgEdit_HPVirtualDisk_MaxDiskSize, (maxDiskSize / 1048576.0 / 1024.0).ToString("#0.00"));
               }
            }
            // else if backing is a raw disk
            else if (mDevice.Backing is RawDiskBackingInfo)
            {
               // A raw disk shows its host resource instead of a file and has no size information,
               // so the size group is hidden.
               RawDiskBackingInfo backInfo4 = mDevice.Backing as RawDiskBackingInfo;

               txtDiskFile.Text = backInfo4.HostResource;
               grpDiskProv.Visible = false;
            }
         }
         mIsActivated = true;
      }

      /// <summary>
      /// Picks the largest unit in which the byte count is at least 1 and formats it with two
      /// decimals; -1 gives the not-available text. For example 500 gives bytes 500.00, 1536 gives
      /// 1536 / 1024 = 1.50 KB, and 3221225472 gives 3.00 GB.
      /// </summary>
      private string GetDiskValue(long diskValue)
      {
         if (diskValue == -1)
         {
            return PluginResource.CfgEdit_HPVirtualDisk_NA;
         }
         else if (diskValue / 1024.0 < 1)
         {
            return String.Format(PluginResource.CfgEdit_HPVirtualDisk_DiskSizeinByte, diskValue.ToString("#0.00"));
         }
         else if ((diskValue / 1048576.0) < 1)
         {
             return String.Format(PluginResource.CfgEdit_HPVirtualDisk_DiskSizeinKB, (diskValue / 1024.0).ToString("#0.00"));
         }
         else if ((diskValue / 1073741824.0) < 1)
         {
             return String.Format(PluginResource.CfgEdit_HPVirtualDisk_DiskSizeinMB, (diskValue / 1048576.0).ToString("#0.00"));
         }
         else
         {
             return String.Format(PluginResource.CfgEdit_HPVirtualDisk_DiskSizeinGB, (diskValue / 1073741824.0).ToString("#0.00"));  
             }
         }

      /// <summary>
      /// Adds nothing to the base check; the result is the base result.
      /// </summary>
      public override bool Deactivate()
      {
         bool ok = base.Deactivate();

         return ok;
      }

      #endregion

      #region Component Designer generated code
      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         // components stays null in this class, so only the base disposal does any work here.
         if( disposing && components != null )
         {
            components.Dispose();
         }
         base.Dispose( disposing );
      }

      /// <summary>
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HPVirtualDisk));
            this.grpDiskFile = new System.Windows.Forms.GroupBox();
            this.txtDiskFile = new System.Windows.Forms.TextBox();
            this.grpDeviceNode = new System.Windows.Forms.GroupBox();
            this.cmbDeviceNode = new System.Windows.Forms.ComboBox();
            this.grpDiskProv = new System.Windows.Forms.GroupBox();
            this.mLblDiskTypeValue = new System.Windows.Forms.Label();
            this.mLblDiskType = new System.Windows.Forms.Label();
            this.mLblProvSizeUnits = new System.Windows.Forms.Label();
            this.lblDiskMax = new System.Windows.Forms.Label();
            this.lblDiskMaxSize = new System.Windows.Forms.Label();
            this.mLblDiskValue = new System.Windows.Forms.Label();
            this.grpDiskFile.SuspendLayout();
            this.grpDeviceNode.SuspendLayout();
            this.grpDiskProv.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpDiskFile
            // 
            this.grpDiskFile.Controls.Add(this.txtDiskFile);
            resources.ApplyResources(this.grpDiskFile, "grpDiskFile");
            this.grpDiskFile.Name = "grpDiskFile";
            this.grpDiskFile.TabStop = false;
            // 
            // txtDiskFile
            // 
            resources.ApplyResources(this.txtDiskFile, "txtDiskFile");
            this.txtDiskFile.Name = "txtDiskFile";
            this.txtDiskFile.ReadOnly = true;
            // 
            // grpDeviceNode
            // 
            this.grpDeviceNode.Controls.Add(this.cmbDeviceNode);
            resources.ApplyResources(this.grpDeviceNode, "grpDeviceNode");
            this.grpDeviceNode.Name = "grpDeviceNode";
            this.grpDeviceNode.TabStop = false;
            // 
            // cmbDeviceNode
            // 
            resources.ApplyResources(this.cmbDeviceNode, "cmbDeviceNode");
            this.cmbDeviceNode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDeviceNode.Name = "cmbDeviceNode";
            this.cmbDeviceNode.SelectedIndexChanged += new System.EventHandler(this.cmbDeviceNode_SelectedIndexChanged);
            // 
            // grpDiskProv
            // 
            this.grpDiskProv.Controls.Add(this.mLblDiskValue);
            this.grpDiskProv.Controls.Add(this.mLblDiskTypeValue);
            this.grpDiskProv.Controls.Add(this.mLblDiskType);
            this.grpDiskProv.Controls.Add(this.mLblProvSizeUnits);
            this.grpDiskProv.Controls.Add(this.lblDiskMax);
            this.grpDiskProv.Controls.Add(this.lblDiskMaxSize);
            resources.ApplyResources(this.grpDiskProv, "grpDiskProv");
            this.grpDiskProv.Name = "grpDiskProv";
            this.grpDiskProv.TabStop = false;
            // 
            // mLblDiskTypeValue
            // 
            resources.ApplyResources(this.mLblDiskTypeValue, "mLblDiskTypeValue");
            this.mLblDiskTypeValue.Name = "mLblDiskTypeValue";
            // 
            // mLblDiskType
            // 
            resources.ApplyResources(this.mLblDiskType, "mLblDiskType");
            this.mLblDiskType.Name = "mLblDiskType";
            // 
            // mLblProvSizeUnits
            // 
            resources.ApplyResources(this.mLblProvSizeUnits, "mLblProvSizeUnits");
            this.mLblProvSizeUnits.Name = "mLblProvSizeUnits";
            // 
            // lblDiskMax
            // 
            resources.ApplyResources(this.lblDiskMax, "lblDiskMax");
            this.lblDiskMax.Name = "lblDiskMax";
            // 
            // lblDiskMaxSize
            // 
            resources.ApplyResources(this.lblDiskMaxSize, "lblDiskMaxSize");
            this.lblDiskMaxSize.Name = "lblDiskMaxSize";
            // 
            // mLblDiskValue
            // 
            resources.ApplyResources(this.mLblDiskValue, "mLblDiskValue");
            this.mLblDiskValue.Name = "mLblDiskValue";
            // 
            // HPVirtualDisk
            // 
            this.Controls.Add(this.grpDiskProv);
            this.Controls.Add(this.grpDeviceNode);
            this.Controls.Add(this.grpDiskFile);
            resources.ApplyResources(this, "$this");
            this.Name = "HPVirtualDisk";
            this.grpDiskFile.ResumeLayout(false);
            this.grpDiskFile.PerformLayout();
            this.grpDeviceNode.ResumeLayout(false);
            this.grpDiskProv.ResumeLayout(false);
            this.ResumeLayout(false);

      }
      #endregion

      #region Private Method
      /// <summary>
      /// SCSI disks use the editor's SCSI bus manager and all others the IDE one, the same choice
      /// Activate makes when filling the dropdown.
      /// </summary>
      private void cmbDeviceNode_SelectedIndexChanged(object sender, EventArgs e)
      {
          // The BusNodeManager knows if the combobox change (e.g. just because I selected
          // an item from the combobox) "really" changed the status of the bus, like by 
          // assigning it to some other VM device.  Only take action in such a case.

          BusNodeManager nodeMgr = mIsSCSI ? mCE.mBmgrSCSI : mCE.mBmgrIDE;
          // ReallyChanged filters out events that leave the bus assignment as it was, such as
          // those raised while the dropdown is being filled.
          if (nodeMgr.ReallyChanged(cmbDeviceNode, mDevice))
          {
              // If the bus and unit have not been taken, assign it to this device.
              bool ok = nodeMgr.DropdownClicked(cmbDeviceNode, mAllowNewSCSI, mDevice);

              // After an assignment attempt, sense the allocation status and put the 
              // combobox text in sync.
              if (!ok)
              {
                  // The first resource is the message text and the second the dialog title.
                  Dialogs.ShowError(PluginResource.VMConfig_HPVirtualDisk_BusNodeOccupiedMsg, PluginResource.VMConfig_HPVirtualDisk_BusNodeOccupied);
                  
                  // Put the bus and unit back to what the
                  // internal state said them to be "really".
                  nodeMgr.FillDropdown(cmbDeviceNode, mAllowNewSCSI, mDevice);
              }
              else
              {
                  // Only a successful reassignment marks the editor dirty for this page's token.
                  mCE.MarkDirty(mToken);
              }
          }
      }
      #endregion
   }
}
