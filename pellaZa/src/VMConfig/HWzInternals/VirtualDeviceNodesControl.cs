/*
 * Provides a user control in which the user picks the IDE or SCSI bus and a node on it for a
 * device. Attach binds the two node combo boxes and the bus radio buttons to a BusDeviceBuilder's
 * selections and bus switch, and it must run before EnableCdControls or EnableDiskControls, which
 * read that builder. Those methods decide which bus is recommended, then UpdateControlState sets
 * the checked, enabled and visible states, shrinks the control when only one bus applies, and
 * syncs the combos with the checked radio button. When a combo box selection is validated, the
 * builder is asked whether the node is valid, and if it is not, the change is cancelled and an
 * error is shown.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using VpxClient.Common.ControlBinding;
using VpxClientCommon.Util;

using Hid = pellaZa.VMConfig.HWzInternals;


namespace pellaZa.VMConfig.HWzInternals
{
   class VirtualDeviceNodesControl : UserControl
   {
      /// <summary>
      /// Owns every binding, so Attach can clear the bindings for the previous builder before
      /// binding a new one.
      /// </summary>
      private ControlBinder mControlBinder = new ControlBinder();
      private IComboBoxBinder mIdeComboBoxBinder;
      private IComboBoxBinder mScsiComboBoxBinder;

      /// <summary>
      /// Compared against controller types in EnableDiskControls.
      /// </summary>
      private Type mVirtualIDEControllerType = typeof(Vmomi.Vm.Device.VirtualIDEController);
      private Type mVirtualSCSIControllerType = typeof(Vmomi.Vm.Device.VirtualSCSIController);

      private BusDeviceBuilder mBusBuilder;

      private Size mOriginalSize;
      /// <summary>
      /// Size used when only one bus applies: one combo box height plus 10 pixels shorter than the
      /// designed size.
      /// </summary>
      private Size mSmallSize;

      private System.Windows.Forms.GroupBox staticGroupBoxVirtualNodes;
      private ComboBox mComboBoxIdeNodes;
      private ComboBox mComboBoxScsiNodes;
      private RadioButton mRadioButtonUseIde;
      private RadioButton mRadioButtonUseScsi;
      private System.ComponentModel.Container components = null;

      public VirtualDeviceNodesControl()
      {
         InitializeComponent();

         mOriginalSize = Size;

         mSmallSize = mOriginalSize;
         // For example, with a designed height of 120 and a combo box height of 21, the small
         // height is 89.
         mSmallSize.Height -= mComboBoxIdeNodes.Size.Height + 10;
      }

      public void Attach(BusDeviceBuilder busBuilder)
      {
         // A null builder leaves the current builder and bindings in place.
         if (busBuilder == null) { return; }

         mBusBuilder = busBuilder;

         if (mControlBinder == null)
         {
            mControlBinder = new ControlBinder();
         }

         mControlBinder.UnbindAll();

         // The tags tell the radio group binding which Buses value each button stands for.
         mRadioButtonUseIde.Tag = BusDeviceBuilder.Buses.IDE;
         mRadioButtonUseScsi.Tag = BusDeviceBuilder.Buses.SCSI;

         // Clears any selection left by an earlier builder before the new lists are bound.
         mComboBoxScsiNodes.SelectedIndex = -1;
         mComboBoxIdeNodes.SelectedIndex = -1;

         mScsiComboBoxBinder = mControlBinder.Bind(busBuilder.GetScsiVirtualNodes(), mComboBoxScsiNodes);
         mIdeComboBoxBinder = mControlBinder.Bind(busBuilder.GetIdeVirtualNodes(), mComboBoxIdeNodes);
         mControlBinder.Bind(busBuilder.BusSwitch, new RadioButton[] { mRadioButtonUseIde, mRadioButtonUseScsi });

         // The handlers go on the binders created by this Attach call.
         mIdeComboBoxBinder.Validating += new CancelEventHandler(mIdeComboBoxBinder_Validating);
         mScsiComboBoxBinder.Validating += new CancelEventHandler(mScsiComboBoxBinder_Validating);
      }


      private void UpdateControlSize(bool isIde, bool isScsi)
      {
         // When exactly one bus applies the control shrinks. If that bus is IDE, its radio button
         // and combo box move into the SCSI positions so no gap is left. When both buses apply, or
         // neither does, the designed size is used.
         if (isIde ^ isScsi)
         {
            if (false==isScsi)
            {
               mRadioButtonUseIde.Location = mRadioButtonUseScsi.Location;
               mComboBoxIdeNodes.Location = mComboBoxScsiNodes.Location;
            }
            Size = mSmallSize;
         }
         else
         {
            Size = mOriginalSize;
         }
      }

      /// <summary>
      /// Set accordingly when opening device dialog, whether it's a new device being created or not.
      /// </summary>
      public void EnableCdControls()
      {
         // A CD always recommends IDE. UpdateControlState checks SCSI instead when IDE is
         // unsupported.
         BusDeviceBuilder.Buses recommended = BusDeviceBuilder.Buses.IDE;

         UpdateControlState(mBusBuilder.IdeSupported, mBusBuilder.ScsiSupported, recommended);
      }

      public void EnableDiskControls(Vmomi.Host.DatastoreBrowser.VmDiskInfo vmDiskInfo)
      {
         bool isScsi = mBusBuilder.ScsiSupported;
         bool isIde = mBusBuilder.IdeSupported;

         BusDeviceBuilder.Buses recommendedToCheck = BusDeviceBuilder.Buses.None;

         // An existing disk's controller type limits the choice to the matching bus. The IDE test
         // also accepts a type whose base type matches, and the SCSI test one whose grandparent
         // type matches. Without a controller type, the guest OS's recommended controller chooses
         // IDE or SCSI. With no guest OS, Buses.None leaves both radio buttons as they are.
         if (null != vmDiskInfo && null != vmDiskInfo.ControllerType)
         {
            if (vmDiskInfo.ControllerType.IsAssignableFrom(mVirtualIDEControllerType) || 
                vmDiskInfo.ControllerType.BaseType.IsAssignableFrom(mVirtualIDEControllerType))
            {
               isScsi = false;
               recommendedToCheck = BusDeviceBuilder.Buses.IDE;
            }
            else if (vmDiskInfo.ControllerType.IsAssignableFrom(mVirtualSCSIControllerType) ||
                     vmDiskInfo.ControllerType.BaseType.BaseType.IsAssignableFrom(mVirtualSCSIControllerType))
            {
               isIde = false;
               recommendedToCheck = BusDeviceBuilder.Buses.SCSI;
            }
         }
         else
         {
            Vmomi.Vm.GuestOsDescriptor gos = mBusBuilder.VirtualContext.GetGuestOsDescriptor();
            if (null != gos)
            {
               if (gos.RecommendedDiskController.IsAssignableFrom(mVirtualIDEControllerType))
               {
                  recommendedToCheck = BusDeviceBuilder.Buses.IDE;
               }
               else
               {
                  recommendedToCheck = BusDeviceBuilder.Buses.SCSI;
               }
            }
         }

         UpdateControlState(isIde, isScsi, recommendedToCheck);
      }

      private void UpdateControlState(bool isIde, bool isScsi, BusDeviceBuilder.Buses recommendedToCheck)
      {
         // For an IDE recommendation, IDE is checked if it is supported, and otherwise SCSI is; a
         // button is checked only if its bus has a free node. For a SCSI recommendation, SCSI is
         // checked whenever it has a free node.
         switch (recommendedToCheck)
         {
            case BusDeviceBuilder.Buses.IDE:
               if (isIde)
               {
                  mRadioButtonUseIde.Checked = mBusBuilder.NodeAvailableIDE;
               }
               else
               {
                  mRadioButtonUseScsi.Checked = mBusBuilder.NodeAvailableSCSI;
               }
               break;

            case BusDeviceBuilder.Buses.SCSI:
               mRadioButtonUseScsi.Checked = mBusBuilder.NodeAvailableSCSI;
               break;
         }

         // A bus is usable only if it is supported and has a free node, and it is visible whenever
         // it is supported.
         mRadioButtonUseScsi.Enabled = mComboBoxScsiNodes.Enabled = isScsi && mBusBuilder.NodeAvailableSCSI;
         mRadioButtonUseIde.Enabled = mComboBoxIdeNodes.Enabled = isIde && mBusBuilder.NodeAvailableIDE;

         mRadioButtonUseScsi.Visible = mComboBoxScsiNodes.Visible = isScsi;
         mRadioButtonUseIde.Visible = mComboBoxIdeNodes.Visible = isIde;

         // When only one bus applies, its radio button is hidden too, so only its combo box shows
         // and there is nothing to choose.
         if (!isScsi)
         {
            mRadioButtonUseIde.Visible = false;
         }
         if (!isIde)
         {
            mRadioButtonUseScsi.Visible = false;
         }

         UpdateControlSize(isIde, isScsi);

         // Runs last because it overrides the combo box enabling above, based on the final radio
         // button state.
         UpdateVirtualNodeCombos();
      }

      private void mScsiComboBoxBinder_Validating(object sender, CancelEventArgs e)
      {
         bool isValidated = ValidateVirtualNode(mComboBoxScsiNodes);
         if (false == isValidated)
         {
            e.Cancel = true;
         }
      }

      private void mIdeComboBoxBinder_Validating(object sender, CancelEventArgs e)
      {
         bool isValidated = ValidateVirtualNode(mComboBoxIdeNodes);
         if (false == isValidated)
         {
            e.Cancel = true;
         }
      }

      /// <summary>
      /// The builder's message is not shown; the error dialog uses fixed resource strings. Without
      /// a builder, every node passes.
      /// </summary>
      private bool ValidateVirtualNode(ComboBox comboBox)
      {
         string message = string.Empty;
         object node = comboBox.SelectedItem;

         if (mBusBuilder != null && false == mBusBuilder.ValidateVirtualNode(node, out message))
         {
            Dialogs.ShowError(PluginResource.VMConfig_HPCdrom_BusNodeOccupiedMsg,
                              PluginResource.VMConfig_HPCdrom_BusNodeOccupied);

            return false;
         }


         return true;
      }

      private void mRadioButtonUseScsi_CheckedChanged(object sender, EventArgs e)
      {
         UpdateVirtualNodeCombos();
      }

      private void mRadioButtonUseIde_CheckedChanged(object sender, EventArgs e)
      {
         UpdateVirtualNodeCombos();
      }

      private void UpdateVirtualNodeCombos()
      {
         // At most one combo box is enabled, the one matching the checked radio button. When SCSI
         // is not checked, the IDE combo box counts as the active one, even if neither button is
         // checked.
         if (mRadioButtonUseScsi.Checked)
         {
            mComboBoxScsiNodes.Enabled = mBusBuilder.NodeAvailableSCSI;
            mComboBoxIdeNodes.Enabled = false;
         }
         else
         {
            mComboBoxScsiNodes.Enabled = false;
            mComboBoxIdeNodes.Enabled = mBusBuilder.NodeAvailableIDE;
         }
      }


      #region Automatic code..........

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         // Disposes designer components only on an explicit dispose, not from a finalizer.
         if( disposing )
         {
            if(components != null)
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }

      #region Component Designer generated code

      /// <summary>
      /// Required method for Designer support - do not modify
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent()
      {
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VirtualDeviceNodesControl));
         this.staticGroupBoxVirtualNodes = new System.Windows.Forms.GroupBox();
         this.mComboBoxIdeNodes = new System.Windows.Forms.ComboBox();
         this.mComboBoxScsiNodes = new System.Windows.Forms.ComboBox();
         this.mRadioButtonUseIde = new System.Windows.Forms.RadioButton();
         this.mRadioButtonUseScsi = new System.Windows.Forms.RadioButton();
         this.staticGroupBoxVirtualNodes.SuspendLayout();
         this.SuspendLayout();
         // 
         // staticGroupBoxVirtualNodes
         // 
         this.staticGroupBoxVirtualNodes.Controls.Add(this.mComboBoxIdeNodes);
         this.staticGroupBoxVirtualNodes.Controls.Add(this.mComboBoxScsiNodes);
         this.staticGroupBoxVirtualNodes.Controls.Add(this.mRadioButtonUseIde);
         this.staticGroupBoxVirtualNodes.Controls.Add(this.mRadioButtonUseScsi);
         resources.ApplyResources(this.staticGroupBoxVirtualNodes, "staticGroupBoxVirtualNodes");
         this.staticGroupBoxVirtualNodes.Name = "staticGroupBoxVirtualNodes";
         this.staticGroupBoxVirtualNodes.TabStop = false;
         // 
         // mComboBoxIdeNodes
         // 
         resources.ApplyResources(this.mComboBoxIdeNodes, "mComboBoxIdeNodes");
         this.mComboBoxIdeNodes.Name = "mComboBoxIdeNodes";
         // 
         // mComboBoxScsiNodes
         // 
         resources.ApplyResources(this.mComboBoxScsiNodes, "mComboBoxScsiNodes");
         this.mComboBoxScsiNodes.Name = "mComboBoxScsiNodes";
         // 
         // mRadioButtonUseIde
         // 
         resources.ApplyResources(this.mRadioButtonUseIde, "mRadioButtonUseIde");
         this.mRadioButtonUseIde.Name = "mRadioButtonUseIde";
         this.mRadioButtonUseIde.TabStop = true;
         this.mRadioButtonUseIde.CheckedChanged += new System.EventHandler(this.mRadioButtonUseIde_CheckedChanged);
         // 
         // mRadioButtonUseScsi
         // 
         resources.ApplyResources(this.mRadioButtonUseScsi, "mRadioButtonUseScsi");
         this.mRadioButtonUseScsi.Name = "mRadioButtonUseScsi";
         this.mRadioButtonUseScsi.TabStop = true;
         this.mRadioButtonUseScsi.CheckedChanged += new System.EventHandler(this.mRadioButtonUseScsi_CheckedChanged);
         // 
         // VirtualDeviceNodesControl
         // 
         this.Controls.Add(this.staticGroupBoxVirtualNodes);
         this.Name = "VirtualDeviceNodesControl";
         resources.ApplyResources(this, "$this");
         this.staticGroupBoxVirtualNodes.ResumeLayout(false);
         this.ResumeLayout(false);

      }
      #endregion

      #endregion
   }
}
