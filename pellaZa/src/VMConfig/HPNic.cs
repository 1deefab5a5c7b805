using System;
using System.Windows.Forms;
using VmomiInterface = Vmomi;
using System.Text.RegularExpressions;

namespace pellaZa.VMConfig
{
   public class HPNic : HPRemovableDevice
   {
      /// <summary>
      /// Does this object handle the given device?
      /// </summary>
      /// <param name="dev"></param>
      /// <returns></returns>
      public static bool HandlesDevice(VmomiInterface.Vm.Device.VirtualDevice dev)
      {
         return dev is VmomiInterface.Vm.Device.VirtualEthernetCard;
      }


      //
      // Constructors.
      //

      public HPNic()
      {
         InitializeComponent();
         mHelpID = "HelpBrowser_ConfigEditor_HPNic";
         hasConfigError = false;
      }


      /// <summary>
      /// Initialize the control with access to it's related device.
      /// </summary>
      /// <param name="ce"></param>
      /// <param name="cd"></param>
      public HPNic( ConfigEditor ce, VmomiInterface.Vm.Device.VirtualDevice device )
         : base( ce, device )
      {
         InitializeComponent();
         mHelpID = "HelpBrowser_ConfigEditor_HPNic";
         hasConfigError = false;

         // 00:50:56 is the EvteTo MAC address range, manually assigned
         ulong dwOUI = 0x5056;
         // X6 pads to six hex digits, so 0x5056 becomes "005056" and the prefix becomes
         // "00:50:56:". Every manual address therefore starts with a fixed three-octet prefix.
         string sOUI = dwOUI.ToString( "X6" );
         mManualMACStart = sOUI.Substring( 0, 2 ) + ":" + sOUI.Substring( 2, 2 ) + ":" + sOUI.Substring( 4, 2 ) + ":";

         mNic = device as VmomiInterface.Vm.Device.VirtualEthernetCard;
         // Emulated and synthetic backings are read here. A backing of another type leaves the
         // original device name and instance id unset.
         if ( mNic.Backing is Dorsalix.VirtualEmulatedCard.NetworkBackingInfo ) // emulated device backing
         {
            Dorsalix.VirtualEmulatedCard.NetworkBackingInfo backing = mNic.Backing as Dorsalix.VirtualEmulatedCard.NetworkBackingInfo;
            mOrigBackingDeviceName = backing.DeviceName;
            mOrigBackingInstanceId = backing.InstanceId;
         }
         else if ( mNic.Backing is Dorsalix.VirtualSyntheticCard.NetworkBackingInfo ) // synthetic device backing
         {
            Dorsalix.VirtualSyntheticCard.NetworkBackingInfo backing = mNic.Backing as Dorsalix.VirtualSyntheticCard.NetworkBackingInfo;
            mOrigBackingDeviceName = backing.DeviceName;
            mOrigBackingInstanceId = backing.InstanceId;
         }

      }

      //
      // Properties.
      //

      /// <summary>
      /// Is this control prepared to deal with hot edits?
      /// </summary>
      /// <returns></returns>
      public override bool HotEditable
      {
         get { return true; }
      }


      //
      // Overrides.
      //

      /// <summary>
      /// Scan our options to figure out how to configure ourselves.
      /// </summary>
      public override void ScanOptions()
      {
         // We need to locate, grab and check options for both devices.
         //

         mOptSynthetic = null;
         mOptEmulate = null;
         // If several options of one kind are present, the last one wins.
         foreach ( VmomiInterface.Vm.Device.VirtualDeviceOption vdo in mCE.Options.HardwareOptions.VirtualDeviceOption )
         {
            if ( vdo is Dorsalix.VirtualSyntheticCardOption )
            {
               mOptSynthetic = vdo as Dorsalix.VirtualSyntheticCardOption;
            }
            else if ( vdo is Dorsalix.VirtualEmulatedCardOption )
            {
               mOptEmulate = vdo as Dorsalix.VirtualEmulatedCardOption;
            }
         }

         // Double-check a few things.
         //
         int siCard = -1;
         bool bMismatch = false;
         if ( null != mOptSynthetic )
         {
            if ( siCard < 0 )
            {
               siCard = mOptSynthetic.BackingOption_.Count;
            }
            else if ( siCard != mOptSynthetic.BackingOption_.Count )
            {
               bMismatch = true;
            }
         }
         if ( null != mOptEmulate )
         {
            if ( siCard < 0 )
            {
               siCard = mOptEmulate.BackingOption_.Count;
            }
            else if ( siCard != mOptEmulate.BackingOption_.Count )
            {
               bMismatch = true;
            }
         }
         VpxClientCommon.VpxDebug.Assert( !bMismatch, "HPNic: Not all devices have the same backing set." );

         // Handle the rest of the options in the base class.
         //

         base.ScanOptions();

      }

      /// <summary>
      /// Check the status of our device.
      /// </summary>
      public override void CheckDeviceStatus()
      {
         // If the options are no good, no point in trying.
         //
         if ( HardwarePage.OptionsStatus.Invalid == mOptionsStatus )
         {
            mStatus = HardwarePage.DeviceStatus.InvalidOptions;
            return;
         }

         if ( mDevice is Dorsalix.VirtualSyntheticCard )
         {
            if ( null == mOptSynthetic )
            {
               VirtualInfrastructure.Utils.Log.Trace( "HPNic: VM has VirtualSyntheticCard but the environment doesn't support it." );
               mStatus = HardwarePage.DeviceStatus.UnsupportedDevice;
               return;
            }
         }
         else if ( mDevice is Dorsalix.VirtualEmulatedCard )
         {
            if ( null == mOptEmulate )
            {
               VirtualInfrastructure.Utils.Log.Trace( "HPNic: VM has VirtualEmulatedCard but the environment doesn't support it." );
               mStatus = HardwarePage.DeviceStatus.UnsupportedDevice;
               return;
            }
         }
         else
         {
            VirtualInfrastructure.Utils.Log.Trace( "HPNic: Unrecognized NIC." );
            mStatus = HardwarePage.DeviceStatus.UnsupportedDevice;
            return;
         }

         base.CheckDeviceStatus();
      }

      /// <summary>
      /// Our descriptive device name used to identify a new device of this type.
      /// </summary>
      /// <returns></returns>
      public override string NewDeviceName()
      {
         return PluginResource.CfgEdit_HPNic_NewLabel;
      }


      /// <summary>
      /// Called when this control needs to be activated (ie. shown in the content pane.)   The
      /// control is passed as part of the activation a token which was provided to the parent
      /// who is responsible for managing device navigation.
      /// </summary>
      /// The token matches up with your device object.
      /// 
      /// <param name="token"></param>
      public override void Activate( object token )
      {
         // Do base work.
         base.Activate( token );

         // Init the state of things.
         mIsActivated = false;

         // Grab our device and cast it into the correct type.
         mOrigNic = ConfigEditor.GetOriginalDevice( mToken ) as VmomiInterface.Vm.Device.VirtualEthernetCard;

         // Check what type of network card we have to set the appropriate text
         if ( mDevice is Dorsalix.VirtualSyntheticCard )
         {
            mLblAdapter.Text = PluginResource.CfgEdit_HPNic_NetworkAdapter;
         }
         else if ( mDevice is Dorsalix.VirtualEmulatedCard )
         {
            mLblAdapter.Text = PluginResource.CfgEdit_HPNic_LegacyNetworkAdapter;
         }
         else
         {
            VpxClientCommon.VpxDebug.Assert( false, "HPNic: Unrecognized adapter type!" );
            mLblAdapter.Text = PluginResource.CfgEdit_HPNic_UnrecognizedAdapter;
         }

         // If this is a network backing with a real network, we have enough information to 
         // populalte our UI.
         //
         string sInstanceId = null;
         if ( mNic.Backing is Dorsalix.VirtualSyntheticCard.NetworkBackingInfo )
         {
            Dorsalix.VirtualSyntheticCard.NetworkBackingInfo backing =
                mNic.Backing as Dorsalix.VirtualSyntheticCard.NetworkBackingInfo;
            // A backing with no instance id disables the network group and skips the lookup below,
            // so the combo box stays empty.
            if ( null == backing.InstanceId )
            {
               // hw version bk compat.
               mGrpModern.Enabled = false;
            }
            else
            {
               sInstanceId = backing.InstanceId;
            }
         }
         else if ( mNic.Backing is Dorsalix.VirtualEmulatedCard.NetworkBackingInfo )
         {
            Dorsalix.VirtualEmulatedCard.NetworkBackingInfo backing =
                mNic.Backing as Dorsalix.VirtualEmulatedCard.NetworkBackingInfo;
            if ( null == backing.InstanceId )
            {
               // hw version bk compat.
               mGrpModern.Enabled = false;
            }
            else
            {
               sInstanceId = backing.InstanceId;
            }
         }

         // Do network lookup, it it's enabled.
         //
         if ( null != sInstanceId )
         {
            // populate the combobox with the networks that are available to this host at the DataCenter level
            mCmbModern.Items.Clear();
            int index = -1;
            // add a disconnected entry in the combobox
            index = mCmbModern.Items.Add( new NetworkInfoItem( PluginResource.CfgEdit_HPNic_DisconnectedNetwork, string.Empty ) );
            // A disconnected NIC selects the disconnected entry first. A network whose IpPoolName
            // matches the instance id then overrides that selection, because later assignments
            // win.
            if ( !mNic.Connectable.Connected )
            {
               mCmbModern.SelectedIndex = index;
            }
            foreach ( VmomiInterface.Vm.NetworkInfo ni in mCE.Target.Network )
            {
               index = mCmbModern.Items.Add( new NetworkInfoItem( ni.Network.Name, ni.Network.IpPoolName ) );
               // Networks are matched by IpPoolName against the backing instance id, and that pool
               // name is also stored as the item's InstanceId.
               if ( ni.Network.IpPoolName == sInstanceId )
               {
                  mCmbModern.SelectedIndex = index;
               }
            }

            // Check the connectible status and set the combobox to failed if need be

            if ( mNic.Connectable.Status_ != null && mNic.Connectable.Status_ != VirtualInfrastructure.Utils.TypeOps.ServerGivenEnumName( VmomiInterface.Vm.Device.VirtualDevice.ConnectInfo.Status._ok ) )
            {
               // Only the disconnected entry can be selected here when the status is not ok,
               // because the current backing's instance id is expected to match no listed network,
               // so index 0 should already be selected.
               VpxClientCommon.VpxDebug.Assert( mCmbModern.SelectedIndex == 0 );

               // add a config error entry in the combobox
               index = mCmbModern.Items.Add( new NetworkInfoItem( PluginResource.CfgEdit_HPNic_ConfigErrorNetwork, string.Empty ) );
               mCmbModern.SelectedIndex = index;
               hasConfigError = true;
            }

         }

         // Setup MAC address
         //

         // Stick the MAC address into the edit box
         String macStr = null;
         if ( mNic.MacAddress != null && mNic.MacAddress != String.Empty )
         {
            // Sometimes the string is one big long line of octets. We want each octet separated by a dash.
            Regex re = new Regex( @"..:..:..:..:..:.." );
            Match m = re.Match( mNic.MacAddress );
            if ( m.Success )
            {
               macStr = mNic.MacAddress;
            }
            else
            {
               // Could contain octal numbers!
               macStr = mNic.MacAddress.Substring( 0, 2 ) + ':' +
                        mNic.MacAddress.Substring( 2, 2 ) + ':' +
                        mNic.MacAddress.Substring( 4, 2 ) + ':' +
                        mNic.MacAddress.Substring( 6, 2 ) + ':' +
                        mNic.MacAddress.Substring( 8, 2 ) + ':' +
                        mNic.MacAddress.Substring( 10, 2 );
            }
         }
         mTxtMAC.Text = macStr;
         // The normalized value is written back, so an empty address becomes null on the device.
         mNic.MacAddress = macStr;


         if ( String.Compare( mNic.AddressType, Enum.GetName( typeof( VmomiInterface.Vm.Device.VirtualEthernetCardOption.MacTypes ),
             VmomiInterface.Vm.Device.VirtualEthernetCardOption.MacTypes.Manual ), true ) == 0 )
         {
            // Turn on manual MAC
            mRadManual.Checked = true;
            mTxtMAC.ReadOnly = false;
         }
         else
         {
            // Turn on automatic MAC
            mRadAutomatic.Checked = true;
            mTxtMAC.ReadOnly = true;
         }

         // MAC settings can be edited only while the VM is powered off, even though the page as a
         // whole allows hot edits.
         mGrpMAC.Enabled = ( VmomiInterface.VirtualMachine.PowerState.poweredOff == mCE.VMPowerState );

         mIsActivated = true;

      }

      /// <summary>
      /// Deactivate is called when we're losing the content pane, but only if 
      /// MayDeactivate allows it.  This allows for one last minute set of verifications
      /// before releasing the control.
      /// </summary>
      /// <returns></returns>
      public override bool Deactivate()
      {
         if ( mRadManual.Checked )
         {

            String mac = mTxtMAC.Text.Trim();
            UInt64 dwMAC = ConfigHelpers.ParseMACAddress( mac );
            // ParseMACAddress returns zero to signal a rejected address, so an all-zero address is
            // also refused. Returning false keeps the page active so the user can correct the
            // entry.
            if ( 0 == dwMAC )
            {
               // Bad MAC address
               VpxClientCommon.Util.Dialogs.ShowError( PluginResource.CfgEdit_HPNic_BadMac,
                                PluginResource.CfgEdit_HPNic_ChangeMac );
               mTxtMAC.Focus();
               mTxtMAC.SelectAll();
               return false;
            }

            mNic.AddressType = ConfigHelpers.StringifyEnum( VmomiInterface.Vm.Device.VirtualEthernetCardOption.MacTypes.Manual );
            mNic.MacAddress = mac;
         }
         else if ( mRadAutomatic.Checked )
         {
            // The original non-manual type and address are kept as they were. The address is
            // cleared, so a new one gets generated, only when the original was manual or no
            // original exists.
            if ( null != mOrigNic
                && String.Compare( mOrigNic.AddressType,
                                 Enum.GetName( typeof( VmomiInterface.Vm.Device.VirtualEthernetCardOption.MacTypes ),
                                 VmomiInterface.Vm.Device.VirtualEthernetCardOption.MacTypes.Manual ),
                                 true ) != 0 )
            {
               // Restore the initial mac address if there was manual mac assigned
               mNic.AddressType = mOrigNic.AddressType;
               mNic.MacAddress = mOrigNic.MacAddress;
            }
            else
            {
               mNic.AddressType = ConfigHelpers.StringifyEnum( VmomiInterface.Vm.Device.VirtualEthernetCardOption.MacTypes.Generated );
               mNic.MacAddress = null;
            }
         }
         return true;
      }


      //
      // Class Methods.
      //

      /// <summary>
      /// Update the given class configuration after a change.
      /// </summary>
      protected void UpdateNicConfig()
      {
         if ( mNic.Backing is Dorsalix.VirtualSyntheticCard.NetworkBackingInfo )
         {
            Dorsalix.VirtualSyntheticCard.NetworkBackingInfo virtualSyntheticNetworkBacking = ( Dorsalix.VirtualSyntheticCard.NetworkBackingInfo )mNic.Backing;
            // Picking the error entry restores the backing captured in the constructor. The error
            // entry's own empty instance id must never be written into the backing.
            if ( IsConfigErrorItemSelected() )
            {
               // Set it back to original, since it had a config status error and it just came back
               virtualSyntheticNetworkBacking.DeviceName = mOrigBackingDeviceName;
               virtualSyntheticNetworkBacking.InstanceId = mOrigBackingInstanceId;
            }
            else if ( virtualSyntheticNetworkBacking.InstanceId != ( ( NetworkInfoItem )mCmbModern.SelectedItem ).InstanceId )
            {
               virtualSyntheticNetworkBacking.DeviceName = ( ( NetworkInfoItem )mCmbModern.SelectedItem ).Name;
               virtualSyntheticNetworkBacking.InstanceId = ( ( NetworkInfoItem )mCmbModern.SelectedItem ).InstanceId;
            }
         }
         else if ( mNic.Backing is Dorsalix.VirtualEmulatedCard.NetworkBackingInfo )
         {
            Dorsalix.VirtualEmulatedCard.NetworkBackingInfo virtualEmulatedNetworkBacking = ( Dorsalix.VirtualEmulatedCard.NetworkBackingInfo )mNic.Backing;
            if ( IsConfigErrorItemSelected() )
            {
               // Set it back to original, since it had a config status error and it just came back
               virtualEmulatedNetworkBacking.DeviceName = mOrigBackingDeviceName;
               virtualEmulatedNetworkBacking.InstanceId = mOrigBackingInstanceId;
            }
            else if ( virtualEmulatedNetworkBacking.InstanceId != ( ( NetworkInfoItem )mCmbModern.SelectedItem ).InstanceId )
            {
               virtualEmulatedNetworkBacking.DeviceName = ( ( NetworkInfoItem )mCmbModern.SelectedItem ).Name;
               virtualEmulatedNetworkBacking.InstanceId = ( ( NetworkInfoItem )mCmbModern.SelectedItem ).InstanceId;
            }
         }

         // Index 0 is always the disconnected entry, because Activate adds it first after clearing
         // the list. Inserting anything ahead of it would break this test and the assert below.
         if ( mCmbModern.SelectedIndex == 0 ) // disconnected was selected
         {
            VpxClientCommon.VpxDebug.Assert( mCmbModern.Text == PluginResource.CfgEdit_HPNic_DisconnectedNetwork );

            // disconnect the NIC
            mNic.Connectable.Connected = false;
            ( mNic.Backing as VmomiInterface.Vm.Device.VirtualEthernetCard.NetworkBackingInfo ).DeviceName = string.Empty;
         }
         else
         {
            mNic.Connectable.Connected = true;
         }

         // The device is marked dirty before the summary is refreshed, so the summary reflects the
         // new backing and connection state.
         mCE.MarkDirty( mToken );
         mCE.UpdateSummary( mToken );
      }

      private bool IsConfigErrorItemSelected()
      {
         // The error entry exists only when hasConfigError is set. Without that flag the last item
         // is an ordinary network and must not be treated as the error entry.
         return hasConfigError && ( mCmbModern.SelectedIndex == mCmbModern.Items.Count - 1 );
      }

      //
      // Disposal.
      //

      protected override void Dispose( bool disposing )
      {
         if ( disposing && ( null != components ) )
         {
            components.Dispose();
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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HPNic));
         this.mGrpModern = new System.Windows.Forms.GroupBox();
         this.staticLabel = new System.Windows.Forms.Label();
         this.mCmbModern = new System.Windows.Forms.ComboBox();
         this.mGrpAdapter = new System.Windows.Forms.GroupBox();
         this.mLblAdapter = new System.Windows.Forms.Label();
         this.staticAdapter = new System.Windows.Forms.Label();
         this.mRadAutomatic = new System.Windows.Forms.RadioButton();
         this.mRadManual = new System.Windows.Forms.RadioButton();
         this.mGrpMAC = new System.Windows.Forms.GroupBox();
         this.mTxtMAC = new System.Windows.Forms.TextBox();
         this.mGrpModern.SuspendLayout();
         this.mGrpAdapter.SuspendLayout();
         this.mGrpMAC.SuspendLayout();
         this.SuspendLayout();
         // 
         // mGrpModern
         // 
         this.mGrpModern.Controls.Add(this.staticLabel);
         this.mGrpModern.Controls.Add(this.mCmbModern);
         resources.ApplyResources(this.mGrpModern, "mGrpModern");
         this.mGrpModern.Name = "mGrpModern";
         this.mGrpModern.TabStop = false;
         // 
         // staticLabel
         // 
         resources.ApplyResources(this.staticLabel, "staticLabel");
         this.staticLabel.Name = "staticLabel";
         // 
         // mCmbModern
         // 
         this.mCmbModern.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         resources.ApplyResources(this.mCmbModern, "mCmbModern");
         this.mCmbModern.Name = "mCmbModern";
         this.mCmbModern.SelectedIndexChanged += new System.EventHandler(this.OnNameSelection);
         // 
         // mGrpAdapter
         // 
         this.mGrpAdapter.Controls.Add(this.mLblAdapter);
         this.mGrpAdapter.Controls.Add(this.staticAdapter);
         resources.ApplyResources(this.mGrpAdapter, "mGrpAdapter");
         this.mGrpAdapter.Name = "mGrpAdapter";
         this.mGrpAdapter.TabStop = false;
         // 
         // mLblAdapter
         // 
         resources.ApplyResources(this.mLblAdapter, "mLblAdapter");
         this.mLblAdapter.Name = "mLblAdapter";
         // 
         // staticAdapter
         // 
         resources.ApplyResources(this.staticAdapter, "staticAdapter");
         this.staticAdapter.Name = "staticAdapter";
         // 
         // mRadAutomatic
         // 
         resources.ApplyResources(this.mRadAutomatic, "mRadAutomatic");
         this.mRadAutomatic.Name = "mRadAutomatic";
         this.mRadAutomatic.CheckedChanged += new System.EventHandler(this.OnAutomaticChanged);
         // 
         // mRadManual
         // 
         resources.ApplyResources(this.mRadManual, "mRadManual");
         this.mRadManual.Name = "mRadManual";
         this.mRadManual.CheckedChanged += new System.EventHandler(this.OnManualChanged);
         // 
         // mGrpMAC
         // 
         this.mGrpMAC.Controls.Add(this.mTxtMAC);
         this.mGrpMAC.Controls.Add(this.mRadAutomatic);
         this.mGrpMAC.Controls.Add(this.mRadManual);
         resources.ApplyResources(this.mGrpMAC, "mGrpMAC");
         this.mGrpMAC.Name = "mGrpMAC";
         this.mGrpMAC.TabStop = false;
         // 
         // mTxtMAC
         // 
         resources.ApplyResources(this.mTxtMAC, "mTxtMAC");
         this.mTxtMAC.Name = "mTxtMAC";
         this.mTxtMAC.ReadOnly = true;
         this.mTxtMAC.TextChanged += new System.EventHandler(this.OnMACTextChanged);
         // 
         // HPNic
         // 
         this.Controls.Add(this.mGrpMAC);
         this.Controls.Add(this.mGrpAdapter);
         this.Controls.Add(this.mGrpModern);
         this.Name = "HPNic";
         resources.ApplyResources(this, "$this");
         this.mGrpModern.ResumeLayout(false);
         this.mGrpModern.PerformLayout();
         this.mGrpAdapter.ResumeLayout(false);
         this.mGrpAdapter.PerformLayout();
         this.mGrpMAC.ResumeLayout(false);
         this.mGrpMAC.PerformLayout();
         this.ResumeLayout(false);

      }
      #endregion


      //
      // Events.
      //

      private void OnNameSelection( object sender, System.EventArgs e )
      {
         // This ignores selection changes made while Activate fills the combo box.
         if ( mIsActivated )
         {
            UpdateNicConfig();
         }
      }

      // Only one of these two handlers will get fire because they work on the same radio group

      private void OnAutomaticChanged( object sender, EventArgs e )
      {
         if ( mIsActivated && mRadAutomatic.Checked )
         {
            mTxtMAC.ReadOnly = true;
            mCE.MarkDirty( mToken );

            // This while restoring the address in case they deselected and then selected manual. so the original value is in place
            if ( null != mOrigNic
                && String.Compare( mOrigNic.AddressType,
                                 Enum.GetName( typeof( VmomiInterface.Vm.Device.VirtualEthernetCardOption.MacTypes ),
                                 VmomiInterface.Vm.Device.VirtualEthernetCardOption.MacTypes.Manual ),
                                 true ) != 0 )
            {
               // This shows the original automatic address again after the user switched to manual
               // and back. It is for display only; Deactivate writes the device values.
               mTxtMAC.Text = mOrigNic.MacAddress;
            }
         }
      }

      private String mManualMACStart;

      private void OnManualChanged( object sender, EventArgs e )
      {
         if ( mIsActivated && mRadManual.Checked )
         {
            mTxtMAC.ReadOnly = false;
            mCE.MarkDirty( mToken );
            // Switching to manual replaces the text with only the fixed prefix. The user must
            // complete the last three octets before Deactivate accepts it.
            mTxtMAC.Text = mManualMACStart;

         }
      }

      private void OnMACTextChanged( object sender, EventArgs e )
      {
         if ( mIsActivated && mRadManual.Checked )
         {
            mCE.MarkDirty( mToken );
         }
      }


      /// <summary>
      /// Return a very short string describing the device.
      /// </summary>
      /// <returns></returns>
      public override string SummarizeDevice()
      {
         string sSummary = "";

         if ( ( mNic.Backing is Dorsalix.VirtualSyntheticCard.NetworkBackingInfo ) ||
            ( mNic.Backing is Dorsalix.VirtualEmulatedCard.NetworkBackingInfo ) )
         {
            VmomiInterface.Vm.Device.VirtualDevice.DeviceBackingInfo backing = mNic.Backing as VmomiInterface.Vm.Device.VirtualDevice.DeviceBackingInfo;
            // Any status other than ok, including null, is summarized as a config error, whatever
            // the connected flag says.
            if ( VirtualInfrastructure.Utils.TypeOps.ServerGivenEnumName( VmomiInterface.Vm.Device.VirtualDevice.ConnectInfo.Status._ok ) != mNic.Connectable.Status_ )
            {
               sSummary = PluginResource.CfgEdit_HPNic_ConfigErrorNetwork;
            }
            else
            {
               if ( mNic.Connectable.Connected )
               {
                  // The name is null-coalesced, so a missing device name gives an empty summary
                  // rather than null.
                  sSummary = backing.DeviceName ?? "";
               }
               else
               {
                  sSummary = PluginResource.CfgEdit_HPNic_DisconnectedNetwork;
               }
            }
         }

         return sSummary;
      }


      //
      // Internal class informational objects.
      //

      /// <summary>
      /// Used to hold networks in our combobox.
      /// </summary>
      private class NetworkInfoItem
      {
         public NetworkInfoItem( string name, string instanceId )
         {
            Name = name;
            InstanceId = instanceId;
         }
         public readonly string Name;
         public readonly string InstanceId;
         /// <summary>
         /// The combo box shows this text. The disconnected and error entries are therefore
         /// recognized by their resource strings.
         /// </summary>
         public override string ToString()
         {
            // This is reported as the text that will show up in a combobox.
            //
            return Name;
         }
      }


      //
      // Internal data.
      //

      private System.ComponentModel.IContainer components;
      private System.Windows.Forms.GroupBox mGrpModern;
      private System.Windows.Forms.Label staticLabel;
      private System.Windows.Forms.ComboBox mCmbModern;

      private VmomiInterface.Vm.Device.VirtualEthernetCard mNic;
      private VmomiInterface.Vm.Device.VirtualEthernetCard mOrigNic;
      private String mOrigBackingDeviceName;
      private String mOrigBackingInstanceId;
      private System.Windows.Forms.GroupBox mGrpAdapter;
      private System.Windows.Forms.Label staticAdapter;
      private System.Windows.Forms.Label mLblAdapter;
      private System.Windows.Forms.GroupBox mGrpMAC;
      private System.Windows.Forms.TextBox mTxtMAC;
      private System.Windows.Forms.RadioButton mRadAutomatic;
      private System.Windows.Forms.RadioButton mRadManual;
      private bool hasConfigError;

      private Dorsalix.VirtualSyntheticCardOption mOptSynthetic;
      private Dorsalix.VirtualEmulatedCardOption mOptEmulate;
   }
}
