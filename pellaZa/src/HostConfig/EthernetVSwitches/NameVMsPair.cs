/*
 * Pairs a network name with the VMs attached to it.
 */
using Xhm = Dorsalix;

namespace pellaZa.HostConfig.EthernetVSwitches
{
    public class NameVMsPair
    {
        public string Name;
        public Xhm.VirtualMachineArray VMs;
    }
}
