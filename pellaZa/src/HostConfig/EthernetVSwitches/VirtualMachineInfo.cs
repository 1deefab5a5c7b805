/*
 * Caches a VM's name and power state for change detection.
 */
using Xhm = VmomiSupport.MetaTypes.Dorsalix;

namespace pellaZa.HostConfig.EthernetVSwitches
{
    public class VirtualMachineInfo
    {
        public string Name;
        public Vmomi.VirtualMachine.PowerState PowerState;
    }
}
