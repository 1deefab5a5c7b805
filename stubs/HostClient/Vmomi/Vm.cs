// Stand-in for the host API's data types (Vmomi.Vm, Vmomi.Vm.Device): a virtual machine's summary, runtime,
// config, and the device types the extension's own devices derive from.
using System;
using VirtualInfrastructure;

namespace Vmomi.Vm
{
   [Serializable]
   public class Summary : DynamicData
   {
      public static Summary NewInstance() { return (Summary)DataObject.New(typeof(Summary)); }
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

      [Serializable]
      public class QuickStats : DynamicData
      {
         public int OverallCpuUsage { get; set; }
         public int GuestMemoryUsage { get; set; }
      }
   }

   [Serializable]
   public class RuntimeInfo : DynamicData
   {
      public static RuntimeInfo NewInstance() { return (RuntimeInfo)DataObject.New(typeof(RuntimeInfo)); }
      public HostSystem Host { get; set; }
      public VirtualMachine.PowerState PowerState { get; set; }
      public DateTime? BootTime { get; set; }
   }

   [Serializable]
   public class ConfigInfo : DynamicData
   {
      public static ConfigInfo NewInstance() { return (ConfigInfo)DataObject.New(typeof(ConfigInfo)); }
      public string ChangeVersion { get; set; }
      public string Name { get; set; }
      public string GuestFullName { get; set; }
      public string GuestId { get; set; }
      public string Uuid { get; set; }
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
   }

   [Serializable]
   public class ConfigOption : DynamicData
   {
      public static ConfigOption NewInstance() { return (ConfigOption)DataObject.New(typeof(ConfigOption)); }
      public string Version { get; set; }
      public string Description { get; set; }
   }

   [Serializable]
   public class ConfigTarget : DynamicData
   {
      public static ConfigTarget NewInstance() { return (ConfigTarget)DataObject.New(typeof(ConfigTarget)); }
      public int NumCpus { get; set; }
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
      public int Key { get; set; }
      public BackingInfo Backing { get; set; }
      public int? ControllerKey { get; set; }
      public int? UnitNumber { get; set; }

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
   }
}
