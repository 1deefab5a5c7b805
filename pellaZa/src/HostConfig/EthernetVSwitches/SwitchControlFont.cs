/*
 * Offers two font choices, Normal and Small, for switch controls.
 */
namespace pellaZa.HostConfig.EthernetVSwitches {
    internal enum SwitchControlFont {
        Normal,
        Small
    }
}
