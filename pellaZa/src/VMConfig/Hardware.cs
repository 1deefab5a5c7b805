using System;
using System.Collections.Generic;
using System.Linq;
using Vmomi.Vm.Device;
using VirtualInfrastructure;
using Vmomi.Option;
using Vmomi.Vm;

namespace pellaZa.VMConfig
{
    // vapi wrapper over config options
    internal class Hardware
    {
        private const string DEFAULT_EXTERNAL_DATA_ROOT_DS_NAME = "DefaultExternalDataRoot";
        private const string DEFAULT_VIRTUAL_HARDDISK_PATH_DS_NAME = "DefaultVirtualHardDiskPath";

        private readonly Vmomi.Vm.ConfigOption _cfgOpt;
        private readonly Vmomi.Vm.ConfigTarget _cfgTarget;

        public Hardware(ConfigOption cfgOpt, ConfigTarget cfgTarget)
        {
            _cfgOpt = cfgOpt;
            _cfgTarget = cfgTarget;
        }

        /// <summary>
        /// Returns true if the given device type is supported by the host
        /// </summary>
        public bool IsDeviceSupported(Type deviceType)
        {
            return FindDeviceExact(deviceType) != null;
        }

        /// <summary>
        /// Returns the IDE controller corresponding to the given bus
        /// </summary>
        public int? GetIDEControllerKey(int busNumber)
        {
            // Only the host's default devices are searched; the first IDE controller whose bus
            // number matches wins, and null means none.
            foreach (VirtualDevice dev in _cfgOpt.DefaultDevice)
            {
                VirtualIDEController controller = dev as VirtualIDEController;
                if (controller != null && controller.BusNumber == busNumber)
                {
                    return controller.Key;
                }
            }
            return null;
        }

        /// <summary>
        /// The allowed disk size range on this host, in KB
        /// </summary>
        public LongOption GetDiskSizeKB()
        {
            // The cast fails with an exception when the option is not a VirtualDiskOption, and a
            // null result throws when the host lists no VirtualDisk option.
            VirtualDiskOption diskOpt = (VirtualDiskOption)FindDeviceExact(typeof(VirtualDisk));
            LongOption diskSizeOpt = diskOpt.CapacityInKB;
            return diskSizeOpt;
        }

        /// <summary>
        /// The allowed memory size range on this host, in MB
        /// </summary>
        public LongOption GetMemSizeMB()
        {
            LongOption memSizeOpt = _cfgOpt.HardwareOptions.MemoryMB;
            return memSizeOpt;
        }

        /// <summary>
        /// Returns the accesible datastore for the given path
        /// </summary>
        /// <param name="path">eg "C:\vm\vm.vmx"</param>
        public DatastoreInfo FindDatastore(string path)
        {
            // Only the first character, the drive letter, is compared, so "c:\vm\vm.vmx" matches a
            // datastore whose name starts with "C". Paths must have at least one character.
            string dsName = path.Substring(0, 1);
            foreach (DatastoreInfo info in this.Datastores)
            {
                if (string.Equals(dsName, info.Name[0].ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the accesible CD-ROM for the given path
        /// </summary>
        /// <param name="path">eg "D:\file.iso"</param>
        public CdromInfo FindCDRom(string path)
        {
            // Same first-letter match as FindDatastore, against the host's CD-ROM names.
            string dsName = path.Substring(0, 1);
            foreach (CdromInfo info in _cfgTarget.CdRom)
            {
                if (string.Equals(dsName, info.Name[0].ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the directory where VMs are stored by default
        /// </summary>
        public string VMDefaultLocation
        {
            get
            {
                // The default folder is held in the Mode field of a datastore entry with a fixed
                // name; a missing entry makes First return null and the Mode read throw.
                return Linq.First<DatastoreInfo>(_cfgTarget.Datastore, ds => ds.Name == DEFAULT_EXTERNAL_DATA_ROOT_DS_NAME).Mode;
            }
        }

        /// <summary>
        /// Returns the directory where disks are stored by default
        /// </summary>
        public string DiskDefaultLocation
        {
            get
            {
                return Linq.First<DatastoreInfo>(_cfgTarget.Datastore, ds => ds.Name == DEFAULT_VIRTUAL_HARDDISK_PATH_DS_NAME).Mode;
            }
        }

        /// <summary>
        /// Returns all the applicable CD-ROMs on this host
        /// </summary>
        public IEnumerable<string> CDRoms
        {
            get
            {
                foreach (CdromInfo info in _cfgTarget.CdRom)
                {
                    yield return info.Name;
                }
            }
        }

        /// <summary>
        /// Gets all network name and ip pool name pairs
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> Networks
        {
            get
            {
                foreach (NetworkInfo info in _cfgTarget.Network)
                {
                    yield return new KeyValuePair<string, string>(info.Network.Name, info.Network.IpPoolName);
                }
            }
        }

        /// <summary>
        /// Returns datastores which can be used to store VMs and disks
        /// </summary>
        private IEnumerable<DatastoreInfo> Datastores
        {
            get
            {
                // Entries with a non-empty Mode, such as the default-folder entries above, are
                // left out so only real datastores are matched.
                return Linq.Filter<DatastoreInfo>(_cfgTarget.Datastore, ds => String.IsNullOrEmpty(ds.Mode));
            }
        }

        private VirtualDeviceOption FindDeviceExact(Type deviceType)
        {
            foreach (VirtualDeviceOption devOpt in _cfgOpt.HardwareOptions.VirtualDeviceOption)
            {
                // Exact type match only; an option for a derived device type does not count.
                if (devOpt.Type == deviceType)
                {
                    return devOpt;
                }
            }
            return null;
        }

        private static class Linq
        {
            public static T[] ToArray<T>(ArrayObject source)
            {
                return Filter<T>(source, null);
            }

            public static T[] Filter<T>(ArrayObject source, Predicate<T> predicate)
            {
                // A null source gives an empty array, or default(T) in First, rather than an
                // exception.
                if (source == null)
                {
                    return new T[0];
                }
                // The element type must equal T exactly, not a derived type, or an
                // ArgumentException is thrown.
                if (source.ElementType != typeof(T))
                {
                    throw new ArgumentException();
                }
                if (predicate == null)
                {
                    return (T[])source.ToArray();
                }
                else
                {
                    List<T> list = new List<T>(source.Count);
                    foreach (T e in source)
                    {
                        if (predicate(e))
                        {
                            list.Add(e);
                        }
                    }
                    return list.ToArray();
                }
            }

            public static T First<T>(ArrayObject source, Predicate<T> predicate) 
            {
                if (source == null)
                {
                    return default(T);
                }
                if (source.ElementType != typeof(T))
                {
                    throw new ArgumentException();
                }
                if (predicate == null)
                {
                    return source.Count > 0 ? (T)source.GetElement(0) : default(T);
                }
                foreach (T e in source)
                {
                    if (predicate(e))
                    {
                        return e;
                    }
                }
                return default(T);
            }
        }
    }
}
