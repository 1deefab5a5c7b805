/*
 * Defines the data types for floppy backings. VfdFloppyBackingInfo holds no fields and serves as a
 * container for two nested kinds. ImageBackingInfo extends the shared file backing with
 * ParentInstanceId and InstanceId strings, and DeviceBackingInfo extends the shared device backing
 * with an InstanceId string. The outer type and both nested types each have a NewInstance factory
 * over DataObject.New and a matching ArrayObject wrapper with a typed read-only indexer, Append,
 * Insert and Remove.
 */
using System;
using Vmomi;
using VirtualInfrastructure;

namespace Dorsalix {
   /// <summary>
   /// VFD floppy disks
   /// </summary>
   [VmodlVersion("xhm.version.version1")]
   [Serializable]
   public class VfdFloppyBackingInfo
      : DynamicData {
      /// <summary>
      /// VFD Floppy Image
      /// </summary>
      [VmodlVersion("xhm.version.version1")]
      [Serializable]
      public class ImageBackingInfo
         : Vmomi.Vm.Device.VirtualDevice.FileBackingInfo {
      	/// <summary>
      	/// Both id strings default to null and their properties are marked Optional, so an image
      	/// backing may carry neither, one or both.
      	/// </summary>
      	protected System.String mParentInstanceId;
         protected System.String mInstanceId;

         public static ImageBackingInfo NewInstance() {
            // Built through DataObject.New with its own type, then cast. Inside the outer class
            // this name means the nested type, so code outside refers to it as
            // VfdFloppyBackingInfo.ImageBackingInfo.
            return (ImageBackingInfo)DataObject.New(typeof(ImageBackingInfo));
         }

         [FilteredAs("parentInstanceId"), Optional]
         public System.String ParentInstanceId {
            get {return (System.String)mParentInstanceId;}
            set {mParentInstanceId = (System.String)value;}
         }

         [FilteredAs("instanceId"), Optional]
         public System.String InstanceId {
            get {return (System.String)mInstanceId;}
            set {mInstanceId = (System.String)value;}
         }
      }

      /// <summary>
      /// Array of ImageBackingInfo
      /// </summary>
      [Serializable]
      public class ImageBackingInfoArray
         : ArrayObject
      {
         public ImageBackingInfoArray() {}

         public ImageBackingInfoArray(int capacity) : base(capacity) {}

         public ImageBackingInfoArray(ImageBackingInfo[] c) : base(c) {}

         /// <summary>
         /// Wraps an ImageBackingInfo[] in a new ImageBackingInfoArray, so a plain array can be
         /// passed where the wrapper is expected.
         /// </summary>
         public static implicit operator ImageBackingInfoArray(ImageBackingInfo[] rhs) {
            return new ImageBackingInfoArray(rhs);
         }

         public new ImageBackingInfo this[int index] {get {return (ImageBackingInfo)base.GetElement(index);}}
         public void Append(ImageBackingInfo item) { base.Append(item); }
         public void Insert(int index, ImageBackingInfo val) { base.Insert(index, val); }
         public void Remove(ImageBackingInfo item) { base.Remove(item); }
      }

      /// <summary>
      /// Device backing floppy.
      /// </summary>
      [VmodlVersion("xhm.version.version1")]
      [Serializable]
      public class DeviceBackingInfo
         : Vmomi.Vm.Device.VirtualDevice.DeviceBackingInfo {
         /// <summary>
         /// The base type is fully qualified because, inside VfdFloppyBackingInfo, the bare name
         /// DeviceBackingInfo means this nested class itself, which would make the class its own
         /// base.
         /// </summary>
         protected System.String mInstanceId;

         public static DeviceBackingInfo NewInstance() {
            return (DeviceBackingInfo)DataObject.New(typeof(DeviceBackingInfo));
         }

         [FilteredAs("instanceId"), Optional]
         public System.String InstanceId {
            // Works like ImageBackingInfo.InstanceId: the string is stored and returned unchanged,
            // null included.
            get {	return (System.String)mInstanceId;	}
            set {	mInstanceId = (System.String)value;	}
         }
      }

      /// <summary>
      /// Array of DeviceBackingInfo
      /// </summary>
      [Serializable]
      public class DeviceBackingInfoArray
         : ArrayObject
      {
         public DeviceBackingInfoArray() {}

         public DeviceBackingInfoArray(int capacity) : base(capacity) {}

         public DeviceBackingInfoArray(DeviceBackingInfo[] c) : base(c) {}

         public static implicit operator DeviceBackingInfoArray(DeviceBackingInfo[] rhs) {
            return new DeviceBackingInfoArray(rhs);
         }

         /// <summary>
         /// Read-only; an element that is not a DeviceBackingInfo throws InvalidCastException on
         /// read.
         /// </summary>
         public new DeviceBackingInfo this[int index] {get {return (DeviceBackingInfo)base.GetElement(index);}}
         public void Append(DeviceBackingInfo item) {   base.Append(item); }
         public void Insert(int index, DeviceBackingInfo val) { base.Insert(index, val); }
         public void Remove(DeviceBackingInfo item) { base.Remove(item); }
      }

      public static VfdFloppyBackingInfo NewInstance() {
         // The outer type's factory: it creates the empty container type, not either nested
         // backing.
         return (VfdFloppyBackingInfo)DataObject.New(typeof(VfdFloppyBackingInfo));
      }
   }

   /// <summary>
   /// Array of VfdFloppyBackingInfo
   /// </summary>
   [Serializable]
   public class VfdFloppyBackingInfoArray
      : ArrayObject
   {
      public VfdFloppyBackingInfoArray() {}

      public VfdFloppyBackingInfoArray(int capacity) : base(capacity) {}

      public VfdFloppyBackingInfoArray(VfdFloppyBackingInfo[] c) : base(c) {}

      public static implicit operator VfdFloppyBackingInfoArray(VfdFloppyBackingInfo[] rhs) {
         return new VfdFloppyBackingInfoArray(rhs);
      }

      public new VfdFloppyBackingInfo this[int index] {get {return (VfdFloppyBackingInfo)base.GetElement(index);}}
      public void Append(VfdFloppyBackingInfo item) { base.Append(item); }
      public void Insert(int index, VfdFloppyBackingInfo val) { base.Insert(index, val); }
      public void Remove(VfdFloppyBackingInfo item) { base.Remove(item); }
   }
}
