// Stand-in for the extension's management server (continued): what a host offers its virtual machines and
// the virtual machines' devices. A host's config option is what the server supports (the same devices, counts
// and sizes on every host, with the host's memory as the limit); its config target is its datastores, then
// the networks, drives and default folders of the data file ("configTarget.*" elements); a virtual machine
// answers its host's. Creating and reconfiguring a virtual machine applies the spec's device changes to its
// devices (config.hardware.device): added devices get free keys, units, labels and generated MAC addresses, a
// device sent to a SCSI bus without a controller gets a new controller there, each controller lists the
// devices on it, and the VM's networks are those its network adapters are on.
using System;
using System.Collections.Generic;
using System.Linq;
using VirtualInfrastructure;
using Vmomi.Fault;
using Dorsalix;
using Vm = Vmomi.Vm;
using Dev = Vmomi.Vm.Device;
using Opt = Vmomi.Option;

namespace ManagementServersStub
{
   public partial class XhmServer
   {
      private const int PciKey = 100, IdeKey = 200, FirstDeviceKey = 1000, MaxScsiControllers = 4;

      private Vm.ConfigOption ConfigOption(MObj host)
      {
         int hostMb = (int)((long)(Get(host, "hardware.memorySize", null) ?? 0L) >> 20);
         Vm.ConfigOption option = Vm.ConfigOption.NewInstance();
         option.Version = "xhm-1";
         option.Description = "Hyper-V virtual machine";
         option.HardwareOptions = Vm.VirtualHardwareOption.NewInstance();
         option.HardwareOptions.NumCPU = new IntArray(new[] { 1, 2, 3, 4 });
         option.HardwareOptions.MemoryMB = Opt.LongOption.NewInstance();
         option.HardwareOptions.MemoryMB.Min = 8;
         option.HardwareOptions.MemoryMB.Max = hostMb;
         option.HardwareOptions.MemoryMB.DefaultValue = 512;
         Dev.VirtualDeviceOptionArray devices = option.HardwareOptions.VirtualDeviceOption;
         devices.Append(DeviceOption<Dev.VirtualPCIControllerOption>(typeof(Dev.VirtualPCIController), null, false));
         ((Dev.VirtualPCIControllerOption)devices[0]).NumSCSIControllers = Int(0, MaxScsiControllers);
         devices.Append(DeviceOption<Dev.VirtualIDEControllerOption>(typeof(Dev.VirtualIDEController), typeof(Dev.VirtualPCIController), false));
         devices.Append(DeviceOption<Dev.VirtualSCSIControllerOption>(typeof(Dev.VirtualSCSIController), typeof(Dev.VirtualPCIController), false));
         foreach (Type controller in new[] { typeof(Dev.VirtualIDEController), typeof(Dev.VirtualSCSIController) })
         {
            Dev.VirtualDiskOption disk = DeviceOption<Dev.VirtualDiskOption>(typeof(Dev.VirtualDisk), controller, controller == typeof(Dev.VirtualSCSIController),
               typeof(VhdBackingOption.VhdDynamicBackingOption), typeof(VhdBackingOption.VhdFixedBackingOption),
               typeof(VhdBackingOption.VhdDifferencingBackingOption), typeof(VhdBackingOption.RawDiskBackingOption));
            disk.CapacityInKB = Opt.LongOption.NewInstance();
            disk.CapacityInKB.Min = 1024;
            disk.CapacityInKB.Max = 2040L << 20;
            disk.CapacityInKB.DefaultValue = 127L << 20;
            devices.Append(disk);
         }
         devices.Append(DeviceOption<Dev.VirtualCdromOption>(typeof(Dev.VirtualCdrom), typeof(Dev.VirtualIDEController), false,
            typeof(Dev.VirtualCdromOption.IsoBackingOption), typeof(Dev.VirtualCdromOption.PassthroughBackingOption)));
         devices.Append(DeviceOption<Dev.VirtualFloppyOption>(typeof(Dev.VirtualFloppy), null, false, typeof(Dev.VirtualFloppyOption.ImageBackingOption)));
         VirtualEmulatedCardOption emulated = DeviceOption<VirtualEmulatedCardOption>(typeof(VirtualEmulatedCard), typeof(Dev.VirtualPCIController), false,
            typeof(Dev.VirtualDeviceOption.DeviceBackingOption));
         emulated.NumEthernetCards = Int(0, 4);
         devices.Append(emulated);
         VirtualSyntheticCardOption synthetic = DeviceOption<VirtualSyntheticCardOption>(typeof(VirtualSyntheticCard), typeof(Dev.VirtualPCIController), false,
            typeof(Dev.VirtualDeviceOption.DeviceBackingOption));
         synthetic.NumEthernetCards = Int(0, 8);
         devices.Append(synthetic);
         foreach (string guest in new[] { "windows7Server64Guest", "windows7Guest", "winLonghornGuest", "otherGuest" })
         {
            Vm.GuestOsDescriptor gos = Vm.GuestOsDescriptor.NewInstance();
            gos.Id = guest;
            gos.SupportedMaxCPUs = 4;
            gos.SupportedMinMemMB = 8;
            gos.SupportedMaxMemMB = hostMb;
            gos.RecommendedMemMB = 1024;
            gos.RecommendedDiskSizeMB = 127 << 10;
            gos.RecommendedDiskController = typeof(Dev.VirtualIDEController);
            // Synthetic devices need the integration services, which only the Windows guests have.
            gos.RecommendedEthernetCard = guest == "otherGuest" ? typeof(VirtualEmulatedCard) : typeof(VirtualSyntheticCard);
            gos.SupportedEthernetCard.Append(typeof(VirtualEmulatedCard));
            if (guest != "otherGuest")
            {
               gos.SupportedEthernetCard.Append(typeof(VirtualSyntheticCard));
            }
            option.GuestOSDescriptor.Append(gos);
         }
         option.GuestOSDefaultIndex = option.GuestOSDescriptor.Count - 1;
         foreach (Dev.VirtualDevice d in DefaultDevices())
         {
            option.DefaultDevice.Append(d);
         }
         return option;
      }

      private static T DeviceOption<T>(Type device, Type controller, bool plugAndPlay, params Type[] backings) where T : Dev.VirtualDeviceOption
      {
         T option = (T)DataObject.New(typeof(T));
         option.Type = device;
         option.ControllerType = controller;
         option.PlugAndPlay = plugAndPlay;
         foreach (Type b in backings)
         {
            Dev.VirtualDeviceOption.BackingOption backing = (Dev.VirtualDeviceOption.BackingOption)DataObject.New(b);
            backing.Type = b;
            option.BackingOption_.Append(backing);
         }
         option.DefaultBackingOptionIndex = backings.Length > 0 ? 0 : (int?)null;
         return option;
      }

      private static Opt.IntOption Int(int min, int max)
      {
         Opt.IntOption option = Opt.IntOption.NewInstance();
         option.Min = min;
         option.Max = max;
         return option;
      }

      /// <summary>The devices every virtual machine has: the PCI bus and the two IDE controllers.</summary>
      private static IEnumerable<Dev.VirtualDevice> DefaultDevices()
      {
         Dev.VirtualPCIController pci = Dev.VirtualPCIController.NewInstance();
         pci.Key = PciKey;
         yield return Label(pci, "PCI controller 0");
         for (int bus = 0; bus < 2; bus++)
         {
            Dev.VirtualIDEController ide = Dev.VirtualIDEController.NewInstance();
            ide.Key = IdeKey + bus;
            ide.BusNumber = bus;
            yield return Label(ide, "IDE Controller " + bus);
         }
      }

      private static Dev.VirtualDevice Label(Dev.VirtualDevice d, string label)
      {
         d.DeviceInfo = Vmomi.Description.NewInstance();
         d.DeviceInfo.Label = label;
         d.DeviceInfo.Summary = label;
         return d;
      }

      /// <summary>The host's datastores, then what the data file gives (networks, drives, the default folders).</summary>
      private Vm.ConfigTarget ConfigTarget(MObj host)
      {
         Vm.ConfigTarget target = (Vm.ConfigTarget)(Copy(Stored(host, "configTarget"), mo => mo) ?? Vm.ConfigTarget.NewInstance());
         Vm.DatastoreInfoArray datastores = new Vm.DatastoreInfoArray();
         foreach (Vmomi.Datastore.Summary ds in (ArrayObject)Stored(host, "datastoreSummary") ?? new Vmomi.Datastore.SummaryArray())
         {
            Vm.DatastoreInfo info = Vm.DatastoreInfo.NewInstance();
            info.Name = ds.Name;
            info.Datastore = (Vmomi.Datastore.Summary)Copy(ds, mo => mo);
            info.MaxFileSize = 2040L << 30;
            datastores.Append(info);
         }
         foreach (Vm.DatastoreInfo info in target.Datastore)
         {
            datastores.Append(info);
         }
         target.Datastore = datastores;
         target.NumCpus = Math.Max(1, Convert.ToInt32(Get(host, "summary.hardware.numCpuThreads", null) ?? 0));
         return target;
      }

      /// <summary>
      /// Applies device changes to the virtual machine's devices (made from the defaults when it has none): an
      /// added device gets a free key when its own is negative or taken (devices of the spec on that key follow
      /// it), a free unit on its controller and a MAC address unless it is manual; an edited device replaces the
      /// one with its key; a removed one goes. An added or edited device whose controller key is minus a bus number
      /// that has no controller gets a new SCSI controller on that bus. A device gets a label, a connectable one
      /// the status ok and a disk file the sizes where they are missing. The VM's networks (networkSummary) are
      /// those of its network adapters, as its host's config target describes them. Counts and names missing from
      /// the configuration are taken from the summary; the guest, the files' path and the processor allocation
      /// have defaults, and the summary has its guest part (empty where the guest reports nothing).
      /// </summary>
      private static void ChangeDevices(MObj vm, Dev.VirtualDeviceSpecArray changes)
      {
         List<Dev.VirtualDevice> list = ((ArrayObject)Stored(vm, "config.hardware.device") ?? new Dev.VirtualDeviceArray()).Cast<Dev.VirtualDevice>().ToList();
         list.InsertRange(0, DefaultDevices().Where(d => !list.Any(x => x.Key == d.Key)));
         Dictionary<int, int> keys = new Dictionary<int, int>();
         List<Dev.VirtualDevice> changed = new List<Dev.VirtualDevice>();
         foreach (Dev.VirtualDeviceSpec spec in changes ?? new Dev.VirtualDeviceSpecArray())
         {
            Dev.VirtualDevice d = (Dev.VirtualDevice)Copy(spec.Device, mo => mo);
            int at = list.FindIndex(x => x.Key == d.Key);
            if (spec.Operation_ == Dev.VirtualDeviceSpec.Operation.add)
            {
               if (d.Key < 0 || at >= 0)
               {
                  keys[d.Key] = Math.Max(FirstDeviceKey, list.Max(x => x.Key) + 1);
                  d.Key = keys[d.Key];
               }
               list.Add(d);
               changed.Add(d);
            }
            else if (spec.Operation_ != null)
            {
               if (at < 0)
               {
                  throw new MethodFault("The virtual machine has no device " + d.Key);
               }
               if (spec.Operation_ == Dev.VirtualDeviceSpec.Operation.edit)
               {
                  list[at] = d;
                  changed.Add(d);
               }
               else
               {
                  list.RemoveAt(at);
               }
            }
         }
         foreach (Dev.VirtualDevice d in changed)
         {
            int key;
            if (d.ControllerKey != null && keys.TryGetValue(d.ControllerKey.Value, out key))
            {
               d.ControllerKey = key;
            }
            else if (d.ControllerKey <= 0 && !list.Any(x => x.Key == d.ControllerKey))
            {
               // Minus a bus number asks for a new SCSI controller on that bus; later devices on it follow.
               int bus = -d.ControllerKey.Value;
               if (bus >= MaxScsiControllers)
               {
                  throw new MethodFault("The host offers no SCSI bus " + bus);
               }
               Dev.VirtualSCSIController scsi = Dev.VirtualSCSIController.NewInstance();
               scsi.Key = keys[d.ControllerKey.Value] = Math.Max(FirstDeviceKey, list.Max(x => x.Key) + 1);
               scsi.BusNumber = bus;
               scsi.ControllerKey = PciKey;
               list.Add(scsi);
               d.ControllerKey = scsi.Key;
            }
            if (d.ControllerKey != null && d.UnitNumber == null)
            {
               d.UnitNumber = Enumerable.Range(0, 64).First(u => !list.Any(x => x.ControllerKey == d.ControllerKey && x.UnitNumber == u));
            }
            Dev.VirtualEthernetCard nic = d as Dev.VirtualEthernetCard;
            if (nic != null && nic.MacAddress == null && !string.Equals(nic.AddressType, "manual", StringComparison.OrdinalIgnoreCase))
            {
               nic.MacAddress = string.Format("00:15:5D:{0:X2}:{1:X2}:{2:X2}", vm.Id.GetHashCode() & 0xFF, (d.Key >> 8) & 0xFF, d.Key & 0xFF);
            }
         }
         foreach (Dev.VirtualDevice d in list.Where(x => x.DeviceInfo == null))
         {
            Label(d, d is Dev.VirtualDisk ? "Hard Drive" : d is Dev.VirtualCdrom ? "DVD Drive" : d is Dev.VirtualFloppy ? "Diskette Drive"
               : d is VirtualEmulatedCard ? "Legacy Network Adapter" : d is Dev.VirtualEthernetCard ? "Network Adapter"
               : d is Dev.VirtualSCSIController ? "SCSI Controller" : d.GetType().Name);
         }
         foreach (Dev.VirtualDisk disk in list.OfType<Dev.VirtualDisk>().Where(x => x.Backing != null))
         {
            // The sizes of the disk's file as the server reads them: a new expanding disk holds its headers only.
            System.Reflection.PropertyInfo max = disk.Backing.GetType().GetProperty("MaxInternalSize");
            System.Reflection.PropertyInfo used = disk.Backing.GetType().GetProperty("SpaceUsedInByte");
            if (max != null && max.GetValue(disk.Backing, null) == null)
            {
               max.SetValue(disk.Backing, disk.CapacityInKB > 0 ? disk.CapacityInKB << 10 : -1L, null);
            }
            if (used != null && used.GetValue(disk.Backing, null) == null)
            {
               used.SetValue(disk.Backing, disk.CapacityInKB > 0 ? 262144L : -1L, null);
            }
         }
         foreach (Dev.VirtualDevice d in list.Where(x => x.Connectable != null && x.Connectable.Status_ == null))
         {
            d.Connectable.Status_ = "ok";
         }
         foreach (Dev.VirtualController c in list.OfType<Dev.VirtualController>())
         {
            c.Device = new IntArray(list.Where(x => x.ControllerKey == c.Key).Select(x => x.Key).ToArray());
         }
         Set(vm, "config.hardware.device", new Dev.VirtualDeviceArray(list.ToArray()));
         Vm.NetworkInfoArray offered = (Vm.NetworkInfoArray)Stored(vm.Parent, "configTarget.network") ?? new Vm.NetworkInfoArray();
         Vmomi.Network.SummaryArray networks = new Vmomi.Network.SummaryArray();
         foreach (string name in list.OfType<Dev.VirtualEthernetCard>().Select(n => n.Backing as Dev.VirtualDevice.DeviceBackingInfo)
                                     .Where(b => b != null && b.DeviceName != null).Select(b => b.DeviceName).Distinct())
         {
            Vm.NetworkInfo info = offered.Cast<Vm.NetworkInfo>().FirstOrDefault(n => n.Network != null && n.Network.Name == name);
            Vmomi.Network.Summary network = info != null ? (Vmomi.Network.Summary)Copy(info.Network, mo => mo) : Vmomi.Network.Summary.NewInstance();
            network.Name = name;
            networks.Append(network);
         }
         Set(vm, "networkSummary", networks);
         if (((int?)Stored(vm, "config.hardware.numCPU") ?? 0) == 0)
         {
            int cpus = Math.Max(1, (int?)Stored(vm, "summary.config.numCpu") ?? 0);
            Set(vm, "config.hardware.numCPU", cpus);
            Set(vm, "summary.config.numCpu", cpus);
         }
         if (((int?)Stored(vm, "config.hardware.memoryMB") ?? 0) == 0)
         {
            Set(vm, "config.hardware.memoryMB", Stored(vm, "summary.config.memorySizeMB") ?? 0);
         }
         if (Stored(vm, "config.files") == null)
         {
            Vm.DatastoreInfo root = ((ArrayObject)Stored(vm.Parent, "configTarget.datastore") ?? new Vm.DatastoreInfoArray())
               .Cast<Vm.DatastoreInfo>().FirstOrDefault(d => d.Name == "DefaultExternalDataRoot");
            Set(vm, "config.files.vmPathName", (root != null ? root.Mode : "C:") + "\\" + vm.Name);
         }
         if (Stored(vm, "summary.guest") == null)
         {
            Set(vm, "summary.guest", DataObject.New(typeof(Vm.Summary.GuestSummary)));
         }
         if (Stored(vm, "config.guestId") == null)
         {
            Set(vm, "config.guestId", "otherGuest");
         }
         if (Stored(vm, "config.cpuAllocation") == null)
         {
            Set(vm, "config.cpuAllocation.reservation", 0L);
            Set(vm, "config.cpuAllocation.limit", 100L);
            Set(vm, "config.cpuAllocation.shares.shares", 100);
         }
      }
   }
}
