/*
 * Chooses a builder for a device option, and the option must not be null. Deprecated options and
 * any type other than CD-ROM, disk or the two network card option types give null.
 */
using pellaZa.VMConfig.HWzInternals.CdRom;
using pellaZa.VMConfig.HWzInternals.Ethernet;
using pellaZa.VMConfig.HWzInternals.HardDisk;

namespace pellaZa.VMConfig.HWzInternals
{
   class VirtualDeviceBuilders
   {
      public static VirtualDeviceBuilder CreateBuilder(Vmomi.Vm.Device.VirtualDeviceOption option)
      {
         VirtualDeviceBuilder builder = null;
         if (!option.Deprecated)
         {
            if (option is Vmomi.Vm.Device.VirtualCdromOption)
            {
               builder = new VirtualCdRomBuilder();
            }
            else if (option is Dorsalix.VirtualEmulatedCardOption || option is Dorsalix.VirtualSyntheticCardOption)
            {
               builder = new VirtualEthernetBuilder();
            }
            else if (option is Vmomi.Vm.Device.VirtualDiskOption)
            {
               builder = new VirtualDiskBuilder();
            }
         }
         return builder;
      }
   }
}
