// Stand-in for the host API's data types and managed objects (Vmomi.Host): a host's network configuration
// (physical and virtual NICs, virtual and proxy switches, port groups), its hardware (BIOS, PCI devices) and
// storage (file-system mounts, the storage system among its configuration managers, the datastore browser's
// queries and results).
using System;
using VirtualInfrastructure;

namespace Vmomi.Host
{
   /// <summary>What a host's network system reports: its switches, port groups and NICs.</summary>
   [Serializable]
   public class NetworkInfo : DynamicData
   {
      /// <summary>
      /// This stub keeps only the switches, port groups and NICs. The real network info also
      /// reports settings such as DNS, IP routing and DHCP, and none of them has a property here.
      /// </summary>
      public static NetworkInfo NewInstance() { return (NetworkInfo)DataObject.New(typeof(NetworkInfo)); }
      public VirtualSwitchArray Vswitch { get; set; }
      public HostProxySwitchArray ProxySwitch { get; set; }
      public PortGroupArray Portgroup { get; set; }
      public PhysicalNicArray Pnic { get; set; }
      public VirtualNicArray Vnic { get; set; }
      public VirtualNicArray ConsoleVnic { get; set; }
   }

   /// <summary>A host's network configuration as a set of specs.</summary>
   [Serializable]
   public class NetworkConfig : DynamicData
   {
      public static NetworkConfig NewInstance() { return (NetworkConfig)DataObject.New(typeof(NetworkConfig)); }
      public PortGroup.ConfigArray Portgroup { get; set; }
      public VirtualNic.ConfigArray ConsoleVnic { get; set; }
   }

   [Serializable]
   public class NetCapabilities : DynamicData
   {
      public static NetCapabilities NewInstance() { return (NetCapabilities)DataObject.New(typeof(NetCapabilities)); }
      public bool UsesServiceConsoleNic { get; set; }
   }

   /// <summary>How a change to a host's configuration applies.</summary>
   [Serializable]
   public class ConfigChange : DynamicData
   {
      /// <summary>
      /// This stub has only add and remove. The real API's operation enum also has edit, so a
      /// change that alters an existing item cannot be expressed with this enum.
      /// </summary>
      public enum Operation { add, remove }

      /// <summary>
      /// This stub has only modify. The real API's mode also has replace, which swaps in the whole
      /// given configuration instead of merging it into the current one.
      /// </summary>
      public enum Mode { modify }
   }

   [Serializable]
   public class PhysicalNic : DynamicData
   {
      /// <summary>
      /// This stub keeps a subset of the real physical NIC's fields. Among others, the real key and
      /// driver are absent here, so nothing can look a NIC up by its key.
      /// </summary>
      public static PhysicalNic NewInstance() { return (PhysicalNic)DataObject.New(typeof(PhysicalNic)); }
      public string Device { get; set; }
      public string Pci { get; set; }
      public string Mac { get; set; }
      public LinkSpeedDuplex LinkSpeed { get; set; }
      public Specification Spec { get; set; }
      public bool WakeOnLanSupported { get; set; }

      [Serializable]
      public class LinkSpeedDuplex : DynamicData
      {
         public static LinkSpeedDuplex NewInstance() { return (LinkSpeedDuplex)DataObject.New(typeof(LinkSpeedDuplex)); }
         public int SpeedMb { get; set; }
         public bool Duplex { get; set; }
      }

      [Serializable]
      public class Specification : DynamicData
      {
         public static Specification NewInstance() { return (Specification)DataObject.New(typeof(Specification)); }
         public LinkSpeedDuplex LinkSpeed { get; set; }
      }

      /// <summary>The networks a physical NIC has seen traffic from.</summary>
      [Serializable]
      public class NetworkHint : DynamicData
      {
         public static NetworkHint NewInstance() { return (NetworkHint)DataObject.New(typeof(NetworkHint)); }
         public string Device { get; set; }
         public IpNetworkArray Subnet { get; set; }
         public NamedNetworkArray Network { get; set; }

         [Serializable]
         public class HintElement : DynamicData
         {
            public int? VlanId { get; set; }
         }

         [Serializable]
         public class IpNetwork : HintElement
         {
            public static IpNetwork NewInstance() { return (IpNetwork)DataObject.New(typeof(IpNetwork)); }
            public string IpSubnet { get; set; }
         }

         [Serializable]
         public class NamedNetwork : HintElement
         {
            public static NamedNetwork NewInstance() { return (NamedNetwork)DataObject.New(typeof(NamedNetwork)); }
            public string Network { get; set; }
         }

         [Serializable]
         public class IpNetworkArray : ArrayObject
         {
            public IpNetworkArray() { }
            public IpNetworkArray(IpNetwork[] c) : base(c) { }
            public static implicit operator IpNetworkArray(IpNetwork[] rhs) { return new IpNetworkArray(rhs); }
            public new IpNetwork this[int index] { get { return (IpNetwork)GetElement(index); } }
            public void Append(IpNetwork item) { base.Append(item); }
         }

         [Serializable]
         public class NamedNetworkArray : ArrayObject
         {
            public NamedNetworkArray() { }
            public NamedNetworkArray(NamedNetwork[] c) : base(c) { }
            public static implicit operator NamedNetworkArray(NamedNetwork[] rhs) { return new NamedNetworkArray(rhs); }
            public new NamedNetwork this[int index] { get { return (NamedNetwork)GetElement(index); } }
            public void Append(NamedNetwork item) { base.Append(item); }
         }
      }

      [Serializable]
      public class NetworkHintArray : ArrayObject
      {
         public NetworkHintArray() { }
         public NetworkHintArray(NetworkHint[] c) : base(c) { }
         public static implicit operator NetworkHintArray(NetworkHint[] rhs) { return new NetworkHintArray(rhs); }
         public new NetworkHint this[int index] { get { return (NetworkHint)GetElement(index); } }
         public void Append(NetworkHint item) { base.Append(item); }
      }
   }

   [Serializable]
   public class PhysicalNicArray : ArrayObject
   {
      public PhysicalNicArray() { }
      public PhysicalNicArray(PhysicalNic[] c) : base(c) { }
      public static implicit operator PhysicalNicArray(PhysicalNic[] rhs) { return new PhysicalNicArray(rhs); }
      public new PhysicalNic this[int index] { get { return (PhysicalNic)GetElement(index); } }
      public void Append(PhysicalNic item) { base.Append(item); }
   }

   /// <summary>A standard virtual switch: its uplinks (physical NICs) and port groups.</summary>
   [Serializable]
   public class VirtualSwitch : DynamicData
   {
      public static VirtualSwitch NewInstance() { return (VirtualSwitch)DataObject.New(typeof(VirtualSwitch)); }
      public string Name { get; set; }
      public PhysicalNicArray Pnic { get; set; }
      public PortGroupArray Portgroup { get; set; }

      [Serializable]
      public class Specification : DynamicData
      {
         public static Specification NewInstance() { return (Specification)DataObject.New(typeof(Specification)); }
         public Bridge Bridge { get; set; }
      }

      [Serializable]
      public class Config : DynamicData
      {
         public static Config NewInstance() { return (Config)DataObject.New(typeof(Config)); }
         public string Name { get; set; }
         public Specification Spec { get; set; }
      }

      /// <summary>How a switch is joined to physical NICs.</summary>
      [Serializable]
      public class Bridge : DynamicData
      {
      }

      [Serializable]
      public class SimpleBridge : Bridge
      {
         public static SimpleBridge NewInstance() { return (SimpleBridge)DataObject.New(typeof(SimpleBridge)); }
         public string NicDevice { get; set; }
      }

      [Serializable]
      public class BondBridge : Bridge
      {
         public static BondBridge NewInstance() { return (BondBridge)DataObject.New(typeof(BondBridge)); }
         public StringArray NicDevice { get; set; }
      }
   }

   [Serializable]
   public class VirtualSwitchArray : ArrayObject
   {
      public VirtualSwitchArray() { }
      public VirtualSwitchArray(VirtualSwitch[] c) : base(c) { }
      public static implicit operator VirtualSwitchArray(VirtualSwitch[] rhs) { return new VirtualSwitchArray(rhs); }
      public new VirtualSwitch this[int index] { get { return (VirtualSwitch)GetElement(index); } }
      public void Append(VirtualSwitch item) { base.Append(item); }
   }

   /// <summary>A distributed switch's proxy on the host.</summary>
   [Serializable]
   public class HostProxySwitch : DynamicData
   {
      public static HostProxySwitch NewInstance() { return (HostProxySwitch)DataObject.New(typeof(HostProxySwitch)); }
      public string DvsName { get; set; }
      public PhysicalNicArray Pnic { get; set; }
   }

   [Serializable]
   public class HostProxySwitchArray : ArrayObject
   {
      public HostProxySwitchArray() { }
      public HostProxySwitchArray(HostProxySwitch[] c) : base(c) { }
      public static implicit operator HostProxySwitchArray(HostProxySwitch[] rhs) { return new HostProxySwitchArray(rhs); }
      public new HostProxySwitch this[int index] { get { return (HostProxySwitch)GetElement(index); } }
      public void Append(HostProxySwitch item) { base.Append(item); }
   }

   [Serializable]
   public class PortGroup : DynamicData
   {
      public static PortGroup NewInstance() { return (PortGroup)DataObject.New(typeof(PortGroup)); }
      public Specification Spec { get; set; }
      public VirtualSwitch Vswitch { get; set; }

      [Serializable]
      public class Specification : DynamicData
      {
         public static Specification NewInstance() { return (Specification)DataObject.New(typeof(Specification)); }
         public string Name { get; set; }
         public int VlanId { get; set; }
         public string VswitchName { get; set; }
      }

      [Serializable]
      public class Config : DynamicData
      {
         public static Config NewInstance() { return (Config)DataObject.New(typeof(Config)); }
         public Specification Spec { get; set; }
      }

      [Serializable]
      public class ConfigArray : ArrayObject
      {
         public ConfigArray() { }
         public ConfigArray(Config[] c) : base(c) { }
         public static implicit operator ConfigArray(Config[] rhs) { return new ConfigArray(rhs); }
         public new Config this[int index] { get { return (Config)GetElement(index); } }
         public void Append(Config item) { base.Append(item); }
      }
   }

   [Serializable]
   public class PortGroupArray : ArrayObject
   {
      public PortGroupArray() { }
      public PortGroupArray(PortGroup[] c) : base(c) { }
      public static implicit operator PortGroupArray(PortGroup[] rhs) { return new PortGroupArray(rhs); }
      public new PortGroup this[int index] { get { return (PortGroup)GetElement(index); } }
      public void Append(PortGroup item) { base.Append(item); }
   }

   [Serializable]
   public class VirtualNicArray : ArrayObject
   {
      public VirtualNicArray() { }
      public VirtualNicArray(VirtualNic[] c) : base(c) { }
      public static implicit operator VirtualNicArray(VirtualNic[] rhs) { return new VirtualNicArray(rhs); }
      public new VirtualNic this[int index] { get { return (VirtualNic)GetElement(index); } }
      public void Append(VirtualNic item) { base.Append(item); }
   }

   [Serializable]
   public class BIOSInfo : DynamicData
   {
      public static BIOSInfo NewInstance() { return (BIOSInfo)DataObject.New(typeof(BIOSInfo)); }
      public string BiosVersion { get; set; }
      public DateTime? ReleaseDate { get; set; }
   }

   [Serializable]
   public class PciDevice : DynamicData
   {
      public static PciDevice NewInstance() { return (PciDevice)DataObject.New(typeof(PciDevice)); }
      public string Id { get; set; }
      public string DeviceName { get; set; }
   }

   [Serializable]
   public class PciDeviceArray : ArrayObject
   {
      public PciDeviceArray() { }
      public PciDeviceArray(PciDevice[] c) : base(c) { }
      public static implicit operator PciDeviceArray(PciDevice[] rhs) { return new PciDeviceArray(rhs); }
      public new PciDevice this[int index] { get { return (PciDevice)GetElement(index); } }
      public void Append(PciDevice item) { base.Append(item); }
   }

   /// <summary>A host's storage configuration manager.</summary>
   [Serializable]
   public class StorageSystem : ManagedObject
   {
      protected internal StorageSystem() { }
   }

   /// <summary>A host's configuration managers (its configManager property).</summary>
   [Serializable]
   public class ConfigManager : DynamicData
   {
      /// <summary>
      /// This stub has only the storage system. The real configManager also lists other managers,
      /// such as those for the network, the firewall and services, and none of them has a property
      /// here.
      /// </summary>
      public StorageSystem StorageSystem { get; set; }
   }

   /// <summary>How and where a volume is mounted on a host.</summary>
   [Serializable]
   public class MountInfo : DynamicData
   {
      public enum AccessMode { readWrite, readOnly }

      public static MountInfo NewInstance() { return (MountInfo)DataObject.New(typeof(MountInfo)); }
      public string Path { get; set; }
      /// <summary>The access mode as the server spells it ("readWrite", "readOnly").</summary>
      [FilteredAs("accessMode")]
      public string AccessMode_ { get; set; }
      public bool? Accessible { get; set; }
   }

   [Serializable]
   public class FileSystemVolume : DynamicData
   {
      public string Type { get; set; }
   }

   [Serializable]
   public class VmfsVolume : FileSystemVolume
   {
      public static VmfsVolume NewInstance() { return (VmfsVolume)DataObject.New(typeof(VmfsVolume)); }
      public int MajorVersion { get; set; }
   }

   [Serializable]
   public class FileSystemMountInfo : DynamicData
   {
      /// <summary>Whether the volume supports hardware acceleration (the server's vStorageSupport string).</summary>
      public enum VStorageSupportStatus { vStorageSupported, vStorageUnsupported, vStorageUnknown, unsupported, stub }

      public static FileSystemMountInfo NewInstance() { return (FileSystemMountInfo)DataObject.New(typeof(FileSystemMountInfo)); }
      public MountInfo MountInfo { get; set; }
      public FileSystemVolume Volume { get; set; }
      public string VStorageSupport { get; set; }
   }

   [Serializable]
   public class FileSystemMountInfoArray : ArrayObject
   {
      public FileSystemMountInfoArray() { }
      public FileSystemMountInfoArray(FileSystemMountInfo[] c) : base(c) { }
      public static implicit operator FileSystemMountInfoArray(FileSystemMountInfo[] rhs) { return new FileSystemMountInfoArray(rhs); }
      public new FileSystemMountInfo this[int index] { get { return (FileSystemMountInfo)GetElement(index); } }
      public void Append(FileSystemMountInfo item) { base.Append(item); }
   }

   [Serializable]
   public class FileSystemVolumeInfo : DynamicData
   {
      public static FileSystemVolumeInfo NewInstance() { return (FileSystemVolumeInfo)DataObject.New(typeof(FileSystemVolumeInfo)); }
      public FileSystemMountInfoArray MountInfo { get; set; }
   }

   /// <summary>Searches a datastore's folders for files; its nested types are the queries and the files found.</summary>
   [Serializable]
   public class DatastoreBrowser : ManagedObject
   {
      protected internal DatastoreBrowser() { }

      [Serializable]
      public class FileInfo : DynamicData
      {
      }

      /// <summary>A virtual disk file found, with the details its query asked for.</summary>
      [Serializable]
      public class VmDiskInfo : FileInfo
      {
         public static VmDiskInfo NewInstance() { return (VmDiskInfo)DataObject.New(typeof(VmDiskInfo)); }
         public long? CapacityKb { get; set; }
         public Type ControllerType { get; set; }
      }

      [Serializable]
      public class Query : DynamicData
      {
      }

      [Serializable]
      public class FolderQuery : Query
      {
         public static FolderQuery NewInstance() { return (FolderQuery)DataObject.New(typeof(FolderQuery)); }
      }

      /// <summary>Finds virtual disk files; Details_ says which of their details to report.</summary>
      [Serializable]
      public class VmDiskQuery : Query
      {
         public static VmDiskQuery NewInstance() { return (VmDiskQuery)DataObject.New(typeof(VmDiskQuery)); }
         [FilteredAs("details")]
         public Details Details_ { get; set; }

         [Serializable]
         public class Details : DynamicData
         {
            public static Details NewInstance() { return (Details)DataObject.New(typeof(Details)); }
            public bool DiskType { get; set; }
            public bool CapacityKb { get; set; }
            public bool HardwareVersion { get; set; }
            public bool? ControllerType { get; set; }
         }
      }

      [Serializable]
      public class QueryArray : ArrayObject
      {
         public QueryArray() { }
         public QueryArray(Query[] c) : base(c) { }
         public static implicit operator QueryArray(Query[] rhs) { return new QueryArray(rhs); }
         public new Query this[int index] { get { return (Query)GetElement(index); } }
         public void Append(Query item) { base.Append(item); }
      }
   }
}
