// Stand-in for the host API's data types and managed objects (Vmomi.Host): a host's summary, runtime, hardware,
// network system and connect spec.
using System;
using VirtualInfrastructure;

namespace Vmomi.Host
{
   /// <summary>
   /// The host API's host summary also reports fields such as overallStatus and managementServerIp;
   /// this stub keeps only Host, Hardware, Runtime, Config and QuickStats.
   /// </summary>
   [Serializable]
   public class Summary : DynamicData
   {
      public static Summary NewInstance() { return (Summary)DataObject.New(typeof(Summary)); }
      public HostSystem Host { get; set; }
      public HardwareSummary Hardware { get; set; }
      public RuntimeInfo Runtime { get; set; }
      public ConfigSummary Config { get; set; }
      [FilteredAs("quickStats")]
      public QuickStats QuickStats_ { get; set; }

      [Serializable]
      public class ConfigSummary : DynamicData
      {
         public string Name { get; set; }
         public int Port { get; set; }
         public string SslThumbprint { get; set; }
         public AboutInfo Product { get; set; }
      }

      /// <summary>
      /// OverallCpuUsage and OverallMemoryUsage are the only quick stats this stub keeps, while the
      /// host API's quick stats also include uptime among others.
      /// </summary>
      [Serializable]
      public class QuickStats : DynamicData
      {
         public int? OverallCpuUsage { get; set; }
         public int? OverallMemoryUsage { get; set; }
      }

      [Serializable]
      public class HardwareSummary : DynamicData
      {
         public string Vendor { get; set; }
         public string Model { get; set; }
         public long MemorySize { get; set; }
         public string CpuModel { get; set; }
         public int CpuMhz { get; set; }
         public short NumCpuPkgs { get; set; }
         public short NumCpuCores { get; set; }
         public short NumCpuThreads { get; set; }
         public int NumNics { get; set; }
      }
   }

   /// <summary>
   /// The host API's runtime info also carries powerState, which this stub leaves out, so code that
   /// reads a host's power state finds nothing here.
   /// </summary>
   [Serializable]
   public class RuntimeInfo : DynamicData
   {
      public static RuntimeInfo NewInstance() { return (RuntimeInfo)DataObject.New(typeof(RuntimeInfo)); }
      public HostSystem.ConnectionState ConnectionState { get; set; }
      public bool InMaintenanceMode { get; set; }
      public DateTime? BootTime { get; set; }
   }

   [Serializable]
   public class HardwareInfo : DynamicData
   {
      public static HardwareInfo NewInstance() { return (HardwareInfo)DataObject.New(typeof(HardwareInfo)); }
      public long MemorySize { get; set; }
      public BIOSInfo BiosInfo { get; set; }
      public PciDeviceArray PciDevice { get; set; }
   }

   [Serializable]
   public class Capability : DynamicData
   {
      public static Capability NewInstance() { return (Capability)DataObject.New(typeof(Capability)); }
      public bool RebootSupported { get; set; }
      public bool ShutdownSupported { get; set; }
   }

   [Serializable]
   public class ConfigInfo : DynamicData
   {
      public static ConfigInfo NewInstance() { return (ConfigInfo)DataObject.New(typeof(ConfigInfo)); }
      public HostSystem Host { get; set; }
      public AboutInfo Product { get; set; }
   }

   /// <summary>Where and how to connect to a host being added or reconnected.</summary>
   [Serializable]
   public class ConnectSpec : DynamicData
   {
      public static ConnectSpec NewInstance() { return (ConnectSpec)DataObject.New(typeof(ConnectSpec)); }
      public string HostName { get; set; }
      public int? Port { get; set; }
      public string SslThumbprint { get; set; }
      public string UserName { get; set; }
      public string Password { get; set; }
      public Folder VmFolder { get; set; }
      public bool Force { get; set; }
   }

   [Serializable]
   public class ConnectInfo : DynamicData
   {
      public static ConnectInfo NewInstance() { return (ConnectInfo)DataObject.New(typeof(ConnectInfo)); }
      public string ServerIp { get; set; }
      public Summary Host { get; set; }
      public Vmomi.Vm.SummaryArray Vm { get; set; }
      public NetworkInfoArray Network { get; set; }
      public DatastoreInfoArray Datastore { get; set; }

      [Serializable]
      public class NetworkInfo : DynamicData
      {
         public static NetworkInfo NewInstance() { return (NetworkInfo)DataObject.New(typeof(NetworkInfo)); }
         public Vmomi.Network.Summary Summary { get; set; }
      }

      [Serializable]
      public class NetworkInfoArray : ArrayObject
      {
         public NetworkInfoArray() { }
         public NetworkInfoArray(NetworkInfo[] c) : base(c) { }
         public static implicit operator NetworkInfoArray(NetworkInfo[] rhs) { return new NetworkInfoArray(rhs); }
         public new NetworkInfo this[int index] { get { return (NetworkInfo)GetElement(index); } }
         public void Append(NetworkInfo item) { base.Append(item); }
      }

      [Serializable]
      public class DatastoreInfo : DynamicData
      {
         public static DatastoreInfo NewInstance() { return (DatastoreInfo)DataObject.New(typeof(DatastoreInfo)); }
         public Vmomi.Datastore.Summary Summary { get; set; }
      }

      [Serializable]
      public class DatastoreInfoArray : ArrayObject
      {
         public DatastoreInfoArray() { }
         public DatastoreInfoArray(DatastoreInfo[] c) : base(c) { }
         public static implicit operator DatastoreInfoArray(DatastoreInfo[] rhs) { return new DatastoreInfoArray(rhs); }
         public new DatastoreInfo this[int index] { get { return (DatastoreInfo)GetElement(index); } }
         public void Append(DatastoreInfo item) { base.Append(item); }
      }
   }

   /// <summary>A host's network configuration manager.</summary>
   [Serializable]
   public class NetworkSystem : ManagedObject
   {
      protected internal NetworkSystem() { }
   }

   [Serializable]
   public class IpConfig : DynamicData
   {
      public static IpConfig NewInstance() { return (IpConfig)DataObject.New(typeof(IpConfig)); }
      public bool Dhcp { get; set; }
      public string IpAddress { get; set; }
      public string SubnetMask { get; set; }
   }

   [Serializable]
   public class VirtualNic : DynamicData
   {
      public static VirtualNic NewInstance() { return (VirtualNic)DataObject.New(typeof(VirtualNic)); }
      public string Device { get; set; }
      public string Key { get; set; }
      public string Portgroup { get; set; }
      public Specification Spec { get; set; }

      [Serializable]
      public class Specification : DynamicData
      {
         public static Specification NewInstance() { return (Specification)DataObject.New(typeof(Specification)); }
         public string Mac { get; set; }
         public IpConfig Ip { get; set; }
      }

      [Serializable]
      public class Config : DynamicData
      {
         public static Config NewInstance() { return (Config)DataObject.New(typeof(Config)); }
         public string Device { get; set; }
         public string Portgroup { get; set; }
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
}
