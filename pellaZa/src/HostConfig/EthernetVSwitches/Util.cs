/*
 * Static helpers for the virtual-switch configuration UI. They classify port groups as
 * service-console or virtual-machine by matching their names against console virtual NICs, find
 * switches and management NICs, and format network hints and string arrays. They also convert
 * units and rearrange or clear WinForms controls. Constants hold the VLAN sentinel values and the
 * network-label patterns used elsewhere. The helpers keep no state between calls, and name matches
 * are case-sensitive except in IsUniquePortGroupName.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using pellaZa.Common.Controls;
using Vmomi.Host;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;

namespace pellaZa.HostConfig.EthernetVSwitches
{
    public class Util
    {
        public const int NUMBER_RESERVED_VSWITCH_PORTS = 8;
        public const int MIN_NUMBER_VSWITCH_PORTS = 16;
        public const int MAX_NUMBER_VSWITCH_PORTS = 4096;
        public static readonly string OPERATION_ADD = TypeOps.ServerGivenEnumName(ConfigChange.Operation.add);
        public static readonly string OPERATION_REMOVE = TypeOps.ServerGivenEnumName(ConfigChange.Operation.remove);
        public static readonly string MODE_MODIFY = TypeOps.ServerGivenEnumName(ConfigChange.Mode.modify);
        /// <summary>
        /// 0 and 4095 are the two VLAN values shown as text rather than as a number, both in the
        /// port group popup and in GetIPv4NetworkHints.
        /// </summary>
        public const int VLAN_NUM_NONE = 0;
        public const int VLAN_NUM_ALL = 4095;
        /// <summary>
        /// Used while typing: accepts any mix, including the empty string, of ASCII letters and
        /// digits, characters from U+0080 to U+FFFF, underscore, dot, hyphen, slash and whitespace.
        /// </summary>
        public const string NETWORK_LABEL_INPUT = "^([A-Za-z0-9\\u0080-\\uFFFF_\\.\\-/\\s]*)$";
        /// <summary>
        /// Used for a finished label: it must start and end with a letter, digit or non-ASCII
        /// character, with separators only between them. So "a-b" matches, while "-a" and "a " do
        /// not.
        /// </summary>
        public const string NETWORK_LABEL = "(^[A-Za-z0-9\\u0080-\\uFFFF]([_\\s\\-\\./]*[A-Za-z0-9\\u0080-\\uFFFF])*$)";
        public const int NETWORK_LABEL_MAX_LENGTH = 63;

        /// <summary>
        /// The first console vNic whose Portgroup equals the port group's name wins, and it is
        /// returned through vNic. If no vNic matches, vNic is set to null and the group counts as
        /// VirtualMachine.
        /// </summary>
        public static Util.PortGroupType GetPortGroupVnic(PortGroup portGroup, NetworkInfo networkInfo, ref VirtualNic vNic, string productId)
        {
            var name = portGroup.Spec.Name;
            foreach (VirtualNic virtualNic in networkInfo.ConsoleVnic)
            {
                if (name == virtualNic.Portgroup)
                {
                    vNic = virtualNic;
                    return PortGroupType.ServiceConsole;
                }
            }
            vNic = null;
            return PortGroupType.VirtualMachine;
        }

        public static PortGroupType GetPortGroupVnic(PortGroup.Specification portGroup, NetworkConfig networkConfig, ref VirtualNic.Config vNic, string productId)
        {
            var name = portGroup.Name;
            // If enumeration throws, the exception is discarded and None is returned, with vNic
            // left as the caller passed it.
            try
            {
                foreach (VirtualNic.Config config in networkConfig.ConsoleVnic)
                {
                    if (name == config.Portgroup)
                    {
                        vNic = config;
                        return PortGroupType.ServiceConsole;
                    }
                }
                vNic = null;
                return PortGroupType.VirtualMachine;
            }
            catch (Exception e)
            {
                e.ToString();
            }

            return PortGroupType.None;
        }

        public static VirtualSwitch GetVirtualSwitch(string portGroupName, NetworkInfo networkInfo)
        {
            // Equals is ordinal and case-sensitive. The first port group with that name supplies
            // the switch; null means no port group has that name.
            foreach (PortGroup portGroup in networkInfo.Portgroup)
            {
                if (portGroup.Spec.Name.Equals(portGroupName))
                    return portGroup.Vswitch;
            }
            return null;
        }

        public static bool DynamicIPv4SettingsSet(Vmomi.Host.IpConfig ipConfig)
        {
            return ipConfig.Dhcp;
        }

        public static bool StaticIPv4SettingsSet(IpConfig ipConfig)
        {
            return !string.IsNullOrEmpty(ipConfig.IpAddress);
        }

        public static bool AnyIPv4SettingsSet(IpConfig ipConfig)
        {
            return DynamicIPv4SettingsSet(ipConfig) || StaticIPv4SettingsSet(ipConfig);
        }

        public static long ConvertBytestoKB(long bytes)
        {
            // Bytes to KB use 1024 with integer division, so 1500 becomes 1. The bps/kbps pair
            // below uses 1000 instead.
            return bytes == 0L ? 0L : bytes / 1024L;
        }

        public static long ConvertToBytes(long val)
        {
            return val == 0L ? 0L : val * 1024L;
        }

        public static long ConvertKbpsToBps(long val)
        {
            return val == 0L ? 0L : val * 1000L;
        }

        public static long ConvertBpsToKbps(long bps)
        {
            return bps == 0L ? 0L : bps / 1000L;
        }

        /// <summary>
        /// Joins items with the delimiter followed by a space, so ["a","b","c"] with ',' gives "a,
        /// b, c". An empty array gives "".
        /// </summary>
        public static string ParseStringArray(StringArray array, char delimiter)
        {
            var str = "";
            for (int i = 0; i < array.Count; i++)
            {
                str += array[i];
                if (i < array.Count - 1)
                    str += delimiter + " ";
            }
            return str;
        }

        /// <summary>
        /// Mixed is IPv4 | IPv6, so bit tests against IPv4 succeed for both IPv4 and Mixed.
        /// </summary>
        [Flags]
        public enum NetworkAddressType
        {
            IPv4 = 1,
            IPv6 = 2,
            Mixed = 3,
        }

        /// <summary>
        /// IPv4 subnets come first, only when type includes the IPv4 bit, followed by named
        /// networks. Everything is joined with ", ", and a null nHints yields "".
        /// </summary>
        public static string GetNetworkHints(string pnicDevice, PhysicalNic.NetworkHintArray nHints, Util.NetworkAddressType type)
        {
            List<string> stringList = new List<string>();
            if (nHints != null)
            {
                if ((type & Util.NetworkAddressType.IPv4) == Util.NetworkAddressType.IPv4)
                    stringList.AddRange(GetIPv4NetworkHints(pnicDevice, nHints));
                stringList.AddRange(GetNamedNetworkHints(pnicDevice, nHints));
            }
            return string.Join(", ", stringList.ToArray());
        }

        public static List<string> GetIPv4NetworkHints(string pnicDevice, PhysicalNic.NetworkHintArray nHints)
        {
            List<string> stringList = new List<string>();
            if (nHints != null)
            {
                foreach (PhysicalNic.NetworkHint nHint in nHints)
                {
                    if (nHint.Device != pnicDevice)
                        continue;
                    foreach (PhysicalNic.NetworkHint.IpNetwork network in nHint.Subnet)
                    {
                        // Only subnets containing a dot are kept, which skips addresses written
                        // without dots.
                        if (network.IpSubnet.IndexOf(".") == -1)
                            continue;
                        int? vlanId = ((PhysicalNic.NetworkHint.HintElement)network).VlanId;
                        if (vlanId == VLAN_NUM_NONE || vlanId == VLAN_NUM_ALL)
                            stringList.Add(network.IpSubnet);
                        else
                            stringList.Add(network.IpSubnet + " ( VLAN " + vlanId + " )");
                    }
                }
            }
            return stringList;
        }

        public static List<string> GetNamedNetworkHints(string pnicDevice, PhysicalNic.NetworkHintArray nHints)
        {
            List<string> stringList = new List<string>();
            if (nHints != null)
            {
                foreach (PhysicalNic.NetworkHint nHint in nHints)
                {
                    if (nHint.Device != pnicDevice)
                        continue;
                    foreach (PhysicalNic.NetworkHint.NamedNetwork network in nHint.Network)
                        stringList.Add(network.Network);
                }
            }
            return stringList;
        }

        public static bool IsUniquePortGroupName(VirtualSwitchArray vSwitchArray, string oldName, string newName, string errorMsg, bool isError)
        {
            // Renaming to the same name in a different case counts as unique without scanning the
            // switches.
            if (string.Compare(oldName, newName, true) == 0)
                return true;
            foreach (VirtualSwitch vSwitch in vSwitchArray)
            {
                for (int index = 0; index < vSwitch.Portgroup.Count; ++index)
                {
                    // Case-insensitive under the current culture, so any existing port group whose
                    // name differs only in case makes the new name non-unique.
                    if (string.Compare(vSwitch.Portgroup[index].Spec.Name, newName, true, System.Globalization.CultureInfo.CurrentCulture) == 0)
                        return false;
                }
            }
            return true;
        }

        public enum PortGroupType
        {
            VirtualMachine,
            ServiceConsole,
            None,
        }

        public static void MoveRadioButtonFromGroupBoxToParentRadioButtonsGroup(RadioButton radioButton, GroupBox groupBox)
        {
            // Adding the button to the group box's parent moves it out of the group box, since a
            // WinForms control has one parent.
            groupBox.Parent.Controls.Add(radioButton);
            // Offsets by the group box position to keep the button where it appeared. For example,
            // a box at (10,20) and a button at (5,15) give (15,35).
            radioButton.Location = new Point(groupBox.Location.X + radioButton.Location.X, groupBox.Location.Y + radioButton.Location.Y);
            // Brings the button in front of the group box so it is drawn over it.
            radioButton.BringToFront();
        }

        public static VirtualNic GetTheOnlyHostManagementVnic(NetworkInfo networkInfo, NetCapabilities capabilities)
        {
            if (networkInfo == null || capabilities == null)
                return null;
            // Uses the console vNic list when the host uses a service-console NIC, otherwise the
            // regular vNic list. It returns the single entry only when the list has exactly one;
            // with zero or several entries it returns null.
            return capabilities.UsesServiceConsoleNic ? (networkInfo.ConsoleVnic.Count != 1 ? (VirtualNic)null : networkInfo.ConsoleVnic[0]) : (networkInfo.Vnic.Count != 1 ? (VirtualNic)null : networkInfo.Vnic[0]);
        }

        public static bool IsVSwitchBackingVnic(VirtualSwitch vSwitch, VirtualNic vNic)
        {
            if (vNic != null && vSwitch != null)
            {
                foreach (PortGroup portGroup in vSwitch.Portgroup)
                {
                    // A switch backs the NIC when any of its port groups has exactly the NIC's
                    // port group name.
                    if (portGroup.Spec.Name == vNic.Portgroup)
                        return true;
                }
            }
            return false;
        }

        public static string GetHostManagementVnicTypeString(NetCapabilities capabilities)
        {
            bool usesServiceConsoleNic = capabilities.UsesServiceConsoleNic;
            return null;
        }

        public static void ClearControlsCollection(Control control)
        {
            control.SuspendLayout();
            // Iterates from the end because disposing a child removes it from the parent's
            // Controls collection, which would shift the indexes of a forward loop.
            for (int index = control.Controls.Count - 1; index >= 0; --index)
                control.Controls[index].Dispose();
            control.ResumeLayout();
        }

        public static bool IsAutoLinkSpeedConfigured(PhysicalNic.LinkSpeedDuplex linkSpeed)
        {
            // A missing link speed, or a speed of 0 Mb, is treated as auto-negotiated.
            return linkSpeed == null || linkSpeed.SpeedMb == 0;
        }
    }
}
