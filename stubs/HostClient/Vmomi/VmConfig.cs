// Stand-in for the host API's data types (Vmomi.Vm, Vmomi.Vm.Device): what a host offers a virtual machine
// (datastores, networks, drives), the virtual devices with their backings, controllers, options and the
// specs that add, edit or remove them.
using System;
using VirtualInfrastructure;

namespace Vmomi.Vm
{
   /// <summary>Something on the host a virtual machine may use.</summary>
   [Serializable]
   public class TargetInfo : DynamicData
   {
      /// <summary>
      /// The host API's target info also has configurationTag, which this stub leaves out.
      /// </summary>
      public string Name { get; set; }
   }

   /// <summary>
   /// The host API's datastore info also gives the largest virtual disk capacity and the
   /// datastore's capabilities; this stub has neither.
   /// </summary>
   [Serializable]
   public class DatastoreInfo : TargetInfo
   {
      public static DatastoreInfo NewInstance() { return (DatastoreInfo)DataObject.New(typeof(DatastoreInfo)); }
      public Vmomi.Datastore.Summary Datastore { get; set; }
      /// <summary>The access mode ("readWrite", "readOnly"); empty for a datastore a machine may use as it likes.</summary>
      public string Mode { get; set; }
      public long MaxFileSize { get; set; }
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

   [Serializable]
   public class NetworkInfo : TargetInfo
   {
      public static NetworkInfo NewInstance() { return (NetworkInfo)DataObject.New(typeof(NetworkInfo)); }
      public Vmomi.Network.Summary Network { get; set; }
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
   public class CdromInfo : TargetInfo
   {
      public static CdromInfo NewInstance() { return (CdromInfo)DataObject.New(typeof(CdromInfo)); }
   }

   [Serializable]
   public class CdromInfoArray : ArrayObject
   {
      public CdromInfoArray() { }
      public CdromInfoArray(CdromInfo[] c) : base(c) { }
      public static implicit operator CdromInfoArray(CdromInfo[] rhs) { return new CdromInfoArray(rhs); }
      public new CdromInfo this[int index] { get { return (CdromInfo)GetElement(index); } }
      public void Append(CdromInfo item) { base.Append(item); }
   }

   [Serializable]
   public class ScsiPassthroughInfo : TargetInfo
   {
      public static ScsiPassthroughInfo NewInstance() { return (ScsiPassthroughInfo)DataObject.New(typeof(ScsiPassthroughInfo)); }
   }

   [Serializable]
   public class ScsiPassthroughInfoArray : ArrayObject
   {
      public ScsiPassthroughInfoArray() { }
      public ScsiPassthroughInfoArray(ScsiPassthroughInfo[] c) : base(c) { }
      public static implicit operator ScsiPassthroughInfoArray(ScsiPassthroughInfo[] rhs) { return new ScsiPassthroughInfoArray(rhs); }
      public new ScsiPassthroughInfo this[int index] { get { return (ScsiPassthroughInfo)GetElement(index); } }
      public void Append(ScsiPassthroughInfo item) { base.Append(item); }
   }

   [Serializable]
   public class PciPassthroughInfo : TargetInfo
   {
      public static PciPassthroughInfo NewInstance() { return (PciPassthroughInfo)DataObject.New(typeof(PciPassthroughInfo)); }
   }

   [Serializable]
   public class PciPassthroughInfoArray : ArrayObject
   {
      public PciPassthroughInfoArray() { }
      public PciPassthroughInfoArray(PciPassthroughInfo[] c) : base(c) { }
      public static implicit operator PciPassthroughInfoArray(PciPassthroughInfo[] rhs) { return new PciPassthroughInfoArray(rhs); }
      public new PciPassthroughInfo this[int index] { get { return (PciPassthroughInfo)GetElement(index); } }
      public void Append(PciPassthroughInfo item) { base.Append(item); }
   }

   [Serializable]
   public class ScsiDiskDeviceInfo : TargetInfo
   {
      public static ScsiDiskDeviceInfo NewInstance() { return (ScsiDiskDeviceInfo)DataObject.New(typeof(ScsiDiskDeviceInfo)); }
   }

   [Serializable]
   public class ScsiDiskDeviceInfoArray : ArrayObject
   {
      public ScsiDiskDeviceInfoArray() { }
      public ScsiDiskDeviceInfoArray(ScsiDiskDeviceInfo[] c) : base(c) { }
      public static implicit operator ScsiDiskDeviceInfoArray(ScsiDiskDeviceInfo[] rhs) { return new ScsiDiskDeviceInfoArray(rhs); }
      public new ScsiDiskDeviceInfo this[int index] { get { return (ScsiDiskDeviceInfo)GetElement(index); } }
      public void Append(ScsiDiskDeviceInfo item) { base.Append(item); }
   }

   [Serializable]
   public class IdeDiskDeviceInfo : TargetInfo
   {
      public static IdeDiskDeviceInfo NewInstance() { return (IdeDiskDeviceInfo)DataObject.New(typeof(IdeDiskDeviceInfo)); }
   }

   [Serializable]
   public class IdeDiskDeviceInfoArray : ArrayObject
   {
      public IdeDiskDeviceInfoArray() { }
      public IdeDiskDeviceInfoArray(IdeDiskDeviceInfo[] c) : base(c) { }
      public static implicit operator IdeDiskDeviceInfoArray(IdeDiskDeviceInfo[] rhs) { return new IdeDiskDeviceInfoArray(rhs); }
      public new IdeDiskDeviceInfo this[int index] { get { return (IdeDiskDeviceInfo)GetElement(index); } }
      public void Append(IdeDiskDeviceInfo item) { base.Append(item); }
   }
}

namespace Vmomi.Vm.Device
{
   /// <summary>Adds, edits or removes one device (and, for a disk, creates or destroys its file).</summary>
   [Serializable]
   public class VirtualDeviceSpec : DynamicData
   {
      public enum Operation { add, remove, edit }

      /// <summary>
      /// The host API also has a replace file operation, which this enum lacks, so a spec here can
      /// only create or destroy a disk's file.
      /// </summary>
      public enum FileOperation { create, destroy }

      public static VirtualDeviceSpec NewInstance() { return (VirtualDeviceSpec)DataObject.New(typeof(VirtualDeviceSpec)); }
      [FilteredAs("operation")]
      public Operation? Operation_ { get; set; }
      [FilteredAs("fileOperation")]
      public FileOperation? FileOperation_ { get; set; }
      public VirtualDevice Device { get; set; }
      /// <summary>The client's own object for the spec; not sent to the server.</summary>
      public object ClientTag { get; set; }
   }

   [Serializable]
   public class VirtualDeviceSpecArray : ArrayObject
   {
      public VirtualDeviceSpecArray() { }
      public VirtualDeviceSpecArray(VirtualDeviceSpec[] c) : base(c) { }
      public static implicit operator VirtualDeviceSpecArray(VirtualDeviceSpec[] rhs) { return new VirtualDeviceSpecArray(rhs); }
      public new VirtualDeviceSpec this[int index] { get { return (VirtualDeviceSpec)GetElement(index); } }
      public void Append(VirtualDeviceSpec item) { base.Append(item); }
   }

   [Serializable]
   public class VirtualDeviceOptionArray : ArrayObject
   {
      public VirtualDeviceOptionArray() { }
      public VirtualDeviceOptionArray(VirtualDeviceOption[] c) : base(c) { }
      public static implicit operator VirtualDeviceOptionArray(VirtualDeviceOption[] rhs) { return new VirtualDeviceOptionArray(rhs); }
      public new VirtualDeviceOption this[int index] { get { return (VirtualDeviceOption)GetElement(index); } }
      public void Append(VirtualDeviceOption item) { base.Append(item); }
   }

   /// <summary>A bus that devices attach to; its Device holds the keys of those devices.</summary>
   [Serializable]
   public class VirtualController : VirtualDevice
   {
      public int BusNumber { get; set; }
      public IntArray Device { get; set; }
   }

   [Serializable]
   public class VirtualIDEController : VirtualController
   {
      public static new VirtualIDEController NewInstance() { return (VirtualIDEController)DataObject.New(typeof(VirtualIDEController)); }
   }

   [Serializable]
   public class VirtualSCSIController : VirtualController
   {
      public static new VirtualSCSIController NewInstance() { return (VirtualSCSIController)DataObject.New(typeof(VirtualSCSIController)); }
   }

   [Serializable]
   public class VirtualPCIController : VirtualController
   {
      public static new VirtualPCIController NewInstance() { return (VirtualPCIController)DataObject.New(typeof(VirtualPCIController)); }
   }

   [Serializable]
   public class VirtualCdrom : VirtualDevice
   {
      public static new VirtualCdrom NewInstance() { return (VirtualCdrom)DataObject.New(typeof(VirtualCdrom)); }

      /// <summary>An ISO image file.</summary>
      [Serializable]
      public class IsoBackingInfo : FileBackingInfo
      {
         public static IsoBackingInfo NewInstance() { return (IsoBackingInfo)DataObject.New(typeof(IsoBackingInfo)); }
      }

      /// <summary>A drive of the host.</summary>
      [Serializable]
      public class PassthroughBackingInfo : DeviceBackingInfo
      {
         public static PassthroughBackingInfo NewInstance() { return (PassthroughBackingInfo)DataObject.New(typeof(PassthroughBackingInfo)); }
      }
   }

   [Serializable]
   public class VirtualFloppy : VirtualDevice
   {
      public static new VirtualFloppy NewInstance() { return (VirtualFloppy)DataObject.New(typeof(VirtualFloppy)); }
   }

   [Serializable]
   public class VirtualDisk : VirtualDevice
   {
      public static new VirtualDisk NewInstance() { return (VirtualDisk)DataObject.New(typeof(VirtualDisk)); }
      public long CapacityInKB { get; set; }
   }

   [Serializable]
   public class VirtualControllerOption : VirtualDeviceOption
   {
   }

   [Serializable]
   public class VirtualIDEControllerOption : VirtualControllerOption
   {
   }

   [Serializable]
   public class VirtualSCSIControllerOption : VirtualControllerOption
   {
   }

   [Serializable]
   public class VirtualPCIControllerOption : VirtualControllerOption
   {
      public Option.IntOption NumSCSIControllers { get; set; }
   }

   [Serializable]
   public class VirtualCdromOption : VirtualDeviceOption
   {
      [Serializable]
      public class IsoBackingOption : FileBackingOption
      {
      }

      [Serializable]
      public class PassthroughBackingOption : DeviceBackingOption
      {
      }
   }

   [Serializable]
   public class VirtualFloppyOption : VirtualDeviceOption
   {
      [Serializable]
      public class ImageBackingOption : FileBackingOption
      {
      }
   }

   [Serializable]
   public class VirtualDiskOption : VirtualDeviceOption
   {
      public Option.LongOption CapacityInKB { get; set; }
   }

   /// <summary>
   /// The host API's MAC type also allows assigned, which MacTypes lacks; and this option class has
   /// no properties, whereas the host API's ethernet card option gives the supported MAC types,
   /// OUIs and wake-on-LAN setting.
   /// </summary>
   [Serializable]
   public class VirtualEthernetCardOption : VirtualDeviceOption
   {
      /// <summary>How a card's MAC address is chosen.</summary>
      public enum MacTypes { Manual, Generated }
   }
}
