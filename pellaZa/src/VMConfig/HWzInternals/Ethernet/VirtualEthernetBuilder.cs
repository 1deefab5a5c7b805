/*
 * Builds an ethernet card device for the add-hardware wizard, either an emulated card or a
 * synthetic one. Initialize reads the host's option object for each card kind and collects the
 * available networks into a selection list. SetupAdapterTypeComboBox offers only the card kinds
 * whose option is present, that the guest OS supports and that the config limits allow, and binds
 * that choice to a combo box. BuildDevice creates the card for the selected kind and stores the
 * matching option, which BuildConnectInfo later reuses, while BuildBackingInfo ties the card to
 * the selected network.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using Vmomi;
using Xhm = Dorsalix;


using VpxClient.Common;
using VpxClient.Common.ControlBinding;
using VpxClientCommon.WizardFramework;
using VpxClientCommon.Util;

using pellaZa.Common;
using pellaZa.VMConfig.HWzInternals.HardDisk;
namespace pellaZa.VMConfig.HWzInternals.Ethernet
{
    internal class VirtualEthernetBuilder : VirtualDeviceBuilder
    {    
        /// <summary>
        /// Written to the card's AddressType in BuildDevice.
        /// </summary>
        private static readonly string GENERATED = "generated";
    
        public VirtualEthernetBuilder() {}
        /// <summary>
        /// The base initialization runs first; then the card options are read and the network list
        /// is filled.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            InitializeAdapterTypeSwitch();
            BuildNetworkConnections();
        }
        /// <summary>
        /// If several options of one kind are returned, the last one is kept. If none are returned,
        /// the field stays null and that card kind is never offered in the combo box.
        /// </summary>
        private void InitializeAdapterTypeSwitch()
        {
            ICollection hmOptions = this.VirtualContext.GetDeviceOptions(typeof(Xhm.VirtualEmulatedCardOption));
            foreach (Xhm.VirtualEmulatedCardOption option in hmOptions)
            {
                mEmulatedCardOption = option;
            }
            hmOptions = this.VirtualContext.GetDeviceOptions(typeof(Xhm.VirtualSyntheticCardOption));
            foreach (Xhm.VirtualSyntheticCardOption option in hmOptions)
            {
                mSyntheticCardOption = option;
            }
        }
        /// <summary>
        /// Only entries that are Vmomi.Network.Summary are wrapped as NetworkConnection; any other
        /// entry from GetNetworks is skipped.
        /// </summary>
        private void BuildNetworkConnections()
        {
            ICollection networks = this.VirtualContext.GetNetworks();
            foreach (object network in networks)
            {
                if (network is Vmomi.Network.Summary)
                {
                    var net = network as Vmomi.Network.Summary;
                    mNetworkConnections.Add(new NetworkConnection(net));
                }
            }
        }
        public enum AdapterTypeEnum {Unknown = -1, Emulated=2, Synthetic=4};
        /// <summary>
        /// Reads the current combo selection, so it relies on SetupAdapterTypeComboBox having
        /// filled the list and made a selection; the cast needs the selected item to be a
        /// ComboBoxItem.
        /// </summary>
        public AdapterTypeEnum AdapterType
        {
            get { 
                    // Get the primary selection. 
                    return ((ComboBoxItem)mAdapterTypeSelectionOptions.SelectedItem).AdapterType;
            }
        }
        /// <summary>
        /// Pairs a display string with an adapter type. The combo box shows ToString, so users see
        /// the text while code reads AdapterType.
        /// </summary>
        private class ComboBoxItem
        {
            public ComboBoxItem (string displayText, AdapterTypeEnum adapterType)
            {
                mDisplayText = displayText;
                mAdapterType = adapterType;
            }
            private string mDisplayText;
            private AdapterTypeEnum mAdapterType;
            public AdapterTypeEnum AdapterType
            {
                get {return mAdapterType;}
            }
            public override string ToString()
            {
                return this.mDisplayText;
            }
        }
        /// <summary>
        /// A card kind is listed only when its option exists, the guest OS supports it and the
        /// limit checker allows another such card. The guest's recommended type becomes the
        /// selection; if no listed item matches, the first item is chosen. For example, if the
        /// guest recommends a synthetic card but adding one is not allowed, only the emulated item
        /// is listed, nothing is selected after both checks, and index 0 selects the emulated item.
        /// </summary>
        public void SetupAdapterTypeComboBox(ComboBox comboBox, ControlBinder mediator)
        {
            var vmGuest = this.VirtualContext.GetGuestOsDescriptor();
            Type recommendedType = vmGuest.RecommendedEthernetCard;
            if (mEmulatedCardOption != null && vmGuest.SupportedEthernetCard.Contains (typeof(Xhm.VirtualEmulatedCard)) && this.VirtualContext.GetConfigLimitChecker().IsEmulatedCardAddAllowed())
            {
                ComboBoxItem item = new ComboBoxItem(PluginResource.HWz_EthernetConnectionPage_Emulated, AdapterTypeEnum.Emulated); 
                mAdapterTypeSelectionOptions.Add(item);
                if (recommendedType == typeof(Xhm.VirtualEmulatedCard))
                    mAdapterTypeSelectionOptions.SelectedItem=item as object;
            }
            if (mSyntheticCardOption != null && vmGuest.SupportedEthernetCard.Contains(typeof(Xhm.VirtualSyntheticCard)) && this.VirtualContext.GetConfigLimitChecker().IsSytheticCardAddAllowed())
            {
                ComboBoxItem item = new ComboBoxItem(PluginResource.HWz_EthernetConnectionPage_Synthetic, AdapterTypeEnum.Synthetic); 
                mAdapterTypeSelectionOptions.Add(item);
                if (recommendedType == typeof(Xhm.VirtualSyntheticCard))
                    mAdapterTypeSelectionOptions.SelectedItem=item as object;
            }
            //	In cases where there is no recommended device, pick the first one.
            if (mAdapterTypeSelectionOptions.SelectedItem == null)
                mAdapterTypeSelectionOptions.SelectedIndex = 0;

            // Binding happens after the list and the selection are set, so the combo box shows
            // them from the start.
            mediator.Bind(mAdapterTypeSelectionOptions, comboBox);
        }
        public ISingleSelection GetNetworkConnections()
        {
            return mNetworkConnections;
        }
        /// <summary>
        /// The name and id stay empty unless a connection is selected and ConnectAtPowerOn is set.
        /// The backing class follows the adapter type. Its InstanceId gets the connection's
        /// NetworkId and its DeviceName gets the connection's name.
        /// </summary>
        protected override Vmomi.Vm.Device.VirtualDevice.BackingInfo BuildBackingInfo()
        {
            NetworkConnection selectedConnection = (NetworkConnection) GetNetworkConnections().SelectedItem;
            string connectionName = string.Empty;
            string connectionObjectId = string.Empty;
            if (selectedConnection != null && this.ConnectAtPowerOn)
            {
                connectionName = selectedConnection.NetworkName;
                connectionObjectId = selectedConnection.NetworkId;
            }
            Vmomi.Vm.Device.VirtualDevice.DeviceBackingInfo backing = null;
            if (AdapterType == AdapterTypeEnum.Synthetic)
            {
                backing = Xhm.VirtualSyntheticCard.NetworkBackingInfo.NewInstance();
                (backing as Xhm.VirtualSyntheticCard.NetworkBackingInfo).InstanceId = connectionObjectId;
            }
            else if (AdapterType == AdapterTypeEnum.Emulated)
            {
                backing = Xhm.VirtualEmulatedCard.NetworkBackingInfo.NewInstance();
                (backing as Xhm.VirtualEmulatedCard.NetworkBackingInfo).InstanceId = connectionObjectId;
            }
            backing.DeviceName = connectionName;
            return backing;
        }
        /// <summary>
        /// Creates the card for the selected adapter type and stores that type's option in
        /// mVirtualEthernetCardOption. Wake-on-LAN is cleared first and is set to the option's
        /// default only when the option reports it as supported. The stored option also becomes
        /// VirtualDeviceOption before the device key is assigned.
        /// </summary>
        protected override Vmomi.Vm.Device.VirtualDevice BuildDevice()
        {
            Vmomi.Vm.Device.VirtualEthernetCard xnic = null;
            if (this.AdapterType == AdapterTypeEnum.Emulated)
            {
                this.mVirtualEthernetCardOption = mEmulatedCardOption;
                xnic = this.BuildEmulatedDevice();
                if (xnic != null && mVirtualEthernetCardOption != null)
                {
                    xnic.WakeOnLanEnabled = null;
                    if (mEmulatedCardOption.WakeOnLanEnabled != null && mEmulatedCardOption.WakeOnLanEnabled.Supported)
                    {
                        xnic.WakeOnLanEnabled = mEmulatedCardOption.WakeOnLanEnabled.DefaultValue;
                    }
                }
            }
            else if (this.AdapterType == AdapterTypeEnum.Synthetic)
            {
                this.mVirtualEthernetCardOption = mSyntheticCardOption;
                xnic = this.BuildSyntheticDevice();
                if (xnic != null && mVirtualEthernetCardOption != null)
                {
                    xnic.WakeOnLanEnabled = null;
                    if (mSyntheticCardOption.WakeOnLanEnabled != null && mSyntheticCardOption.WakeOnLanEnabled.Supported)
                    {
                        xnic.WakeOnLanEnabled = mSyntheticCardOption.WakeOnLanEnabled.DefaultValue;
                    }
                }
            }
            this.VirtualDeviceOption = mVirtualEthernetCardOption;
            AssignDeviceKey(xnic);
            xnic.AddressType = GENERATED;
            return xnic;
        }

        /// <summary>
        /// Uses the option stored by BuildDevice; that field is null until BuildDevice has run.
        /// Connected mirrors ConnectAtPowerOn, and the status is set to the server name of the ok
        /// value.
        /// </summary>
        protected override Vmomi.Vm.Device.VirtualDevice.ConnectInfo BuildConnectInfo()
        {
            Vmomi.Vm.Device.VirtualDevice.ConnectInfo connInfo = BuildConnectInfo(mVirtualEthernetCardOption);
            connInfo.Connected = ConnectAtPowerOn;
            connInfo.Status_ = TypeOps.ServerGivenEnumName(Vmomi.Vm.Device.VirtualDevice.ConnectInfo.Status._ok);
            return connInfo;
        }
        private Vmomi.Vm.Device.VirtualEthernetCard BuildEmulatedDevice()
        {
            Xhm.VirtualEmulatedCard emuCard = Xhm.VirtualEmulatedCard.NewInstance();
            return emuCard;
        } 
        private Vmomi.Vm.Device.VirtualEthernetCard BuildSyntheticDevice()
        {
            Xhm.VirtualSyntheticCard synCard = Xhm.VirtualSyntheticCard.NewInstance();
            return synCard;
        }
        /// <summary>
        /// Holds the adapter choices shown in the combo box; only SetupAdapterTypeComboBox fills
        /// it.
        /// </summary>
        private ISingleSelection mAdapterTypeSelectionOptions = new SimpleSingleSelection(typeof(ComboBoxItem));
        /// <summary>
        /// Filled by BuildNetworkConnections and exposed through GetNetworkConnections; its
        /// SelectedItem drives BuildBackingInfo.
        /// </summary>
        private SimpleSingleSelection mNetworkConnections = new SimpleSingleSelection(typeof(NetworkConnection));

        Xhm.VirtualEmulatedCardOption mEmulatedCardOption = null;
        Xhm.VirtualSyntheticCardOption mSyntheticCardOption = null;
        /// <summary>
        /// Option of the card kind last built; BuildDevice sets it and BuildConnectInfo reads it.
        /// </summary>
        Vmomi.Vm.Device.VirtualDeviceOption mVirtualEthernetCardOption = null;

        /// <summary>
        /// Wraps one network summary for the selection list; NetworkId is taken from the summary's
        /// IpPoolName.
        /// </summary>
        private class NetworkConnection
        {
            private Vmomi.Network.Summary mSummary;

            public NetworkConnection(Vmomi.Network.Summary summary)
            {
                mSummary = summary;
            }
            public string NetworkName
            {
                get { return mSummary.Name; }
            }

            public string NetworkId
            {
                get { return mSummary.IpPoolName; }
            }

            /// <summary>
            /// Shows the network name. Falls back to the summary's own ToString when the name is
            /// null or empty, and to the null placeholder resource when there is no summary.
            /// </summary>
            public override string ToString()
            {
                if (mSummary != null)
                {
                    if (mSummary.Name == null || mSummary.Name == string.Empty)
                        return mSummary.ToString();
                    else
                        return mSummary.Name;
                }
                else
                {
                    return PluginResource.Common_Rules_NullParen;
                }
            }
        }

    }
}
