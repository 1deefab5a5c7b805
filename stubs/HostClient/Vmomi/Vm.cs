// Stand-in for the host API's data types (Vmomi.Vm, Vmomi.Vm.Device): a virtual machine's summary, runtime,
// config (hardware, files, boot order), config spec, options and guest OS descriptors, and the device types the
// extension's own devices derive from.
using System;
using VirtualInfrastructure;

namespace Vmomi.Vm
{
   [Serializable]
   public class Summary : DynamicData
   {
      public static Summary NewInstance() { return (Summary)DataObject.New(typeof(Summary)); }
      /// <summary>
      /// The host API's virtual machine summary also has overallStatus and customValue, which this
      /// stub lacks, so neither can be set or read here.
      /// </summary>
      public VirtualMachine Vm { get; set; }
      public RuntimeInfo Runtime { get; set; }
      public GuestSummary Guest { get; set; }
      public ConfigSummary Config { get; set; }
      public StorageSummary Storage { get; set; }
      [FilteredAs("quickStats")]
      public QuickStats QuickStats_ { get; set; }

      [Serializable]
      public class ConfigSummary : DynamicData
      {
         public string Name { get; set; }
         public string GuestFullName { get; set; }
         public int NumCpu { get; set; }
         public int MemorySizeMB { get; set; }
         public int NumEthernetCards { get; set; }
         public int NumVirtualDisks { get; set; }
      }

      [Serializable]
      public class GuestSummary : DynamicData
      {
         public string GuestFullName { get; set; }
         public string HostName { get; set; }
         public string IpAddress { get; set; }
         public string ToolsVersionStatus { get; set; }
         public string ToolsRunningStatus { get; set; }
      }

      [Serializable]
      public class StorageSummary : DynamicData
      {
         public long Committed { get; set; }
         public long Uncommitted { get; set; }
         public long Unshared { get; set; }
      }

      /// <summary>
      /// The host API's quick stats carry many more counters, host memory usage, uptime and overall
      /// CPU demand among them; this stub keeps only two.
      /// </summary>
      [Serializable]
      public class QuickStats : DynamicData
      {
         public int OverallCpuUsage { get; set; }
         public int GuestMemoryUsage { get; set; }
      }
   }

   [Serializable]
   public class SummaryArray : ArrayObject
   {
      public SummaryArray() { }
      public SummaryArray(Summary[] c) : base(c) { }
      public static implicit operator SummaryArray(Summary[] rhs) { return new SummaryArray(rhs); }
      public new Summary this[int index] { get { return (Summary)GetElement(index); } }
      public void Append(Summary item) { base.Append(item); }
   }

   /// <summary>
   /// The host API requires connectionState in a virtual machine's runtime info; this stub has no
   /// such property, only host, power state and boot time.
   /// </summary>
   [Serializable]
   public class RuntimeInfo : DynamicData
   {
      public static RuntimeInfo NewInstance() { return (RuntimeInfo)DataObject.New(typeof(RuntimeInfo)); }
      public HostSystem Host { get; set; }
      public VirtualMachine.PowerState PowerState { get; set; }
      public DateTime? BootTime { get; set; }
   }

   /// <summary>
   /// Holds only part of the host API's config info: bootOptions, template and version, among
   /// others, are missing here, so a ConfigSpec's BootOptions cannot be read back from this type.
   /// </summary>
   [Serializable]
   public class ConfigInfo : DynamicData
   {
      public static ConfigInfo NewInstance() { return (ConfigInfo)DataObject.New(typeof(ConfigInfo)); }
      public string ChangeVersion { get; set; }
      public string Name { get; set; }
      public string GuestFullName { get; set; }
      public string GuestId { get; set; }
      public string Uuid { get; set; }
      public VirtualHardware Hardware { get; set; }
      public FileInfo Files { get; set; }
      public ResourceAllocationInfo CpuAllocation { get; set; }
   }

   /// <summary>A virtual machine's processors, memory and devices.</summary>
   [Serializable]
   public class VirtualHardware : DynamicData
   {
      public static VirtualHardware NewInstance() { return (VirtualHardware)DataObject.New(typeof(VirtualHardware)); }
      public int NumCPU { get; set; }
      public int MemoryMB { get; set; }
      public Device.VirtualDeviceArray Device { get; set; }
   }

   /// <summary>Where a virtual machine's files live.</summary>
   [Serializable]
   public class FileInfo : DynamicData
   {
      public static FileInfo NewInstance() { return (FileInfo)DataObject.New(typeof(FileInfo)); }
      public string VmPathName { get; set; }
      public string SnapshotDirectory { get; set; }
   }

   /// <summary>The order in which a virtual machine tries its devices at start-up.</summary>
   [Serializable]
   public class BootOptions : DynamicData
   {
      public static BootOptions NewInstance() { return (BootOptions)DataObject.New(typeof(BootOptions)); }
      public BootableDeviceArray BootOrder { get; set; }

      [Serializable]
      public class BootableDevice : DynamicData
      {
      }

      [Serializable]
      public class BootableCdromDevice : BootableDevice
      {
         public static BootableCdromDevice NewInstance() { return (BootableCdromDevice)DataObject.New(typeof(BootableCdromDevice)); }
      }

      [Serializable]
      public class BootableFloppyDevice : BootableDevice
      {
         public static BootableFloppyDevice NewInstance() { return (BootableFloppyDevice)DataObject.New(typeof(BootableFloppyDevice)); }
      }

      [Serializable]
      public class BootableDiskDevice : BootableDevice
      {
         public static BootableDiskDevice NewInstance() { return (BootableDiskDevice)DataObject.New(typeof(BootableDiskDevice)); }
         public int DeviceKey { get; set; }
      }

      [Serializable]
      public class BootableEthernetDevice : BootableDevice
      {
         public static BootableEthernetDevice NewInstance() { return (BootableEthernetDevice)DataObject.New(typeof(BootableEthernetDevice)); }
         public int DeviceKey { get; set; }
      }

      [Serializable]
      public class BootableDeviceArray : ArrayObject
      {
         public BootableDeviceArray() { }
         public BootableDeviceArray(BootableDevice[] c) : base(c) { }
         public static implicit operator BootableDeviceArray(BootableDevice[] rhs) { return new BootableDeviceArray(rhs); }
         public new BootableDevice this[int index] { get { return (BootableDevice)GetElement(index); } }
         public void Append(BootableDevice item) { base.Append(item); }
      }
   }

   [Serializable]
   public class ConfigSpec : DynamicData
   {
      public static ConfigSpec NewInstance() { return (ConfigSpec)DataObject.New(typeof(ConfigSpec)); }
      public string ChangeVersion { get; set; }
      public string Name { get; set; }
      public string GuestId { get; set; }
      public int? NumCPUs { get; set; }
      public long? MemoryMB { get; set; }
      public FileInfo Files { get; set; }
      public ResourceAllocationInfo CpuAllocation { get; set; }
      public BootOptions BootOptions { get; set; }
      public Device.VirtualDeviceSpecArray DeviceChange { get; set; }
   }

   /// <summary>
   /// The host API's config option also carries the machine's capabilities and supported monitor
   /// types, which this stub leaves out.
   /// </summary>
   [Serializable]
   public class ConfigOption : DynamicData
   {
      public static ConfigOption NewInstance() { return (ConfigOption)DataObject.New(typeof(ConfigOption)); }
      public string Version { get; set; }
      public string Description { get; set; }
      public VirtualHardwareOption HardwareOptions { get; set; }
      public GuestOsDescriptorArray GuestOSDescriptor { get; set; }
      public int GuestOSDefaultIndex { get; set; }
      public Device.VirtualDeviceArray DefaultDevice { get; set; }
   }

   /// <summary>The processor counts, memory sizes and devices a virtual machine may have.</summary>
   [Serializable]
   public class VirtualHardwareOption : DynamicData
   {
      public static VirtualHardwareOption NewInstance() { return (VirtualHardwareOption)DataObject.New(typeof(VirtualHardwareOption)); }
      public IntArray NumCPU { get; set; }
      public bool NumCpuReadonly { get; set; }
      public Option.LongOption MemoryMB { get; set; }
      public bool DeviceListReadonly { get; set; }
      public Device.VirtualDeviceOptionArray VirtualDeviceOption { get; set; }
   }

   /// <summary>What a guest operating system supports and is recommended.</summary>
   [Serializable]
   public class GuestOsDescriptor : DynamicData
   {
      public static GuestOsDescriptor NewInstance() { return (GuestOsDescriptor)DataObject.New(typeof(GuestOsDescriptor)); }
      public string Id { get; set; }
      public int SupportedMaxCPUs { get; set; }
      public int SupportedMinMemMB { get; set; }
      public int SupportedMaxMemMB { get; set; }
      public int RecommendedMemMB { get; set; }
      public int RecommendedDiskSizeMB { get; set; }
      public Type RecommendedDiskController { get; set; }
      public Type RecommendedEthernetCard { get; set; }
      public TypeArray SupportedEthernetCard { get; set; }
   }

   [Serializable]
   public class GuestOsDescriptorArray : ArrayObject
   {
      public GuestOsDescriptorArray() { }
      public GuestOsDescriptorArray(GuestOsDescriptor[] c) : base(c) { }
      public static implicit operator GuestOsDescriptorArray(GuestOsDescriptor[] rhs) { return new GuestOsDescriptorArray(rhs); }
      public new GuestOsDescriptor this[int index] { get { return (GuestOsDescriptor)GetElement(index); } }
      public void Append(GuestOsDescriptor item) { base.Append(item); }
   }

   /// <summary>
   /// The host API's config target also reports maxMemMB and the serial and parallel ports, among
   /// others; this stub carries only the count and lists shown.
   /// </summary>
   [Serializable]
   public class ConfigTarget : DynamicData
   {
      public static ConfigTarget NewInstance() { return (ConfigTarget)DataObject.New(typeof(ConfigTarget)); }
      public int NumCpus { get; set; }
      public DatastoreInfoArray Datastore { get; set; }
      public NetworkInfoArray Network { get; set; }
      public CdromInfoArray CdRom { get; set; }
      public ScsiPassthroughInfoArray ScsiPassthrough { get; set; }
      public PciPassthroughInfoArray PciPassthrough { get; set; }
      public ScsiDiskDeviceInfoArray ScsiDisk { get; set; }
      public IdeDiskDeviceInfoArray IdeDisk { get; set; }
   }

   [Serializable]
   public class Capability : DynamicData
   {
      public static Capability NewInstance() { return (Capability)DataObject.New(typeof(Capability)); }
      public bool SnapshotOperationsSupported { get; set; }
   }
}

namespace Vmomi.Vm.Device
{
   [Serializable]
   public class VirtualDevice : DynamicData
   {
      public static VirtualDevice NewInstance() { return (VirtualDevice)DataObject.New(typeof(VirtualDevice)); }
      /// <summary>A new device holds -1, the placeholder for "no key yet".</summary>
      public int Key { get; set; } = -1;
      /// <summary>
      /// The host API's virtual device also has slotInfo, which this stub leaves out.
      /// </summary>
      public Description DeviceInfo { get; set; }
      public BackingInfo Backing { get; set; }
      public ConnectInfo Connectable { get; set; }
      public int? ControllerKey { get; set; }
      public int? UnitNumber { get; set; }

      /// <summary>Whether and how a removable device is connected.</summary>
      [Serializable]
      public class ConnectInfo : DynamicData
      {
         public enum Status { [FilteredAs("ok")] _ok, recoverableError, unrecoverableError, untried }

         public static ConnectInfo NewInstance() { return (ConnectInfo)DataObject.New(typeof(ConnectInfo)); }
         public bool StartConnected { get; set; }
         public bool AllowGuestControl { get; set; }
         public bool Connected { get; set; }
         /// <summary>The status as the server spells it (see TypeOps.ServerGivenEnumName).</summary>
         [FilteredAs("status")]
         public string Status_ { get; set; }
      }

      [Serializable]
      public class BackingInfo : DynamicData
      {
      }

      [Serializable]
      public class FileBackingInfo : BackingInfo
      {
         public string FileName { get; set; }
         public Datastore Datastore { get; set; }
      }

      [Serializable]
      public class DeviceBackingInfo : BackingInfo
      {
         public string DeviceName { get; set; }
      }

      /// <summary>A device of the client's machine rather than the host's.</summary>
      [Serializable]
      public class RemoteDeviceBackingInfo : BackingInfo
      {
      }
   }

   [Serializable]
   public class VirtualDeviceArray : ArrayObject
   {
      public VirtualDeviceArray() { }
      public VirtualDeviceArray(VirtualDevice[] c) : base(c) { }
      public static implicit operator VirtualDeviceArray(VirtualDevice[] rhs) { return new VirtualDeviceArray(rhs); }
      public new VirtualDevice this[int index] { get { return (VirtualDevice)GetElement(index); } }
      public void Append(VirtualDevice item) { base.Append(item); }
   }

   [Serializable]
   public class VirtualEthernetCard : VirtualDevice
   {
      public static new VirtualEthernetCard NewInstance() { return (VirtualEthernetCard)DataObject.New(typeof(VirtualEthernetCard)); }
      public string AddressType { get; set; }
      public string MacAddress { get; set; }
      public bool? WakeOnLanEnabled { get; set; }

      [Serializable]
      public class NetworkBackingInfo : DeviceBackingInfo
      {
         public Network Network { get; set; }
      }
   }

   [Serializable]
   public class VirtualDeviceOption : DynamicData
   {
      public static VirtualDeviceOption NewInstance() { return (VirtualDeviceOption)DataObject.New(typeof(VirtualDeviceOption)); }
      public Type Type { get; set; }
      public Type ControllerType { get; set; }
      public bool Deprecated { get; set; }
      public bool PlugAndPlay { get; set; }
      public int? DefaultBackingOptionIndex { get; set; }
      [FilteredAs("backingOption")]
      public BackingOptionArray BackingOption_ { get; set; }
      [FilteredAs("connectOption")]
      public ConnectOption ConnectOption_ { get; set; }

      [Serializable]
      public class ConnectOption : DynamicData
      {
         public Option.BoolOption AllowGuestControl { get; set; }
      }

      [Serializable]
      public class BackingOptionArray : ArrayObject
      {
         public BackingOptionArray() { }
         public BackingOptionArray(BackingOption[] c) : base(c) { }
         public static implicit operator BackingOptionArray(BackingOption[] rhs) { return new BackingOptionArray(rhs); }
         public new BackingOption this[int index] { get { return (BackingOption)GetElement(index); } }
         public void Append(BackingOption item) { base.Append(item); }
      }

      [Serializable]
      public class BackingOption : DynamicData
      {
         public Type Type { get; set; }
      }

      [Serializable]
      public class FileBackingOption : BackingOption
      {
         public StringArray FileNameExtensions { get; set; }
      }

      [Serializable]
      public class DeviceBackingOption : BackingOption
      {
      }
   }
}
