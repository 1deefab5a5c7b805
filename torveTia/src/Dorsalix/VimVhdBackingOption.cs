/*
 * Declares backing option types for VHD disks. VhdBackingOption has no fields and acts as a
 * container for four nested option types: fixed, differencing, dynamic and raw disk. Every nested
 * type derives from the same FileBackingOption base and adds no members, so the kinds differ only
 * by their runtime type, and that type carries the whole distinction. Each type has a NewInstance
 * factory over DataObject.New and an ArrayObject wrapper with typed access; VhdBackingOptionArray
 * wraps the outer type.
 */
using System;
using Vmomi;
using VirtualInfrastructure;

namespace Dorsalix {
   /// <summary>
   /// VHD backing options
   /// </summary>
   [VmodlVersion("xhm.version.version1")]
   [Serializable]
   public class VhdBackingOption
      :DynamicData {
      public static VhdBackingOption NewInstance() {
         // Creates the outer container type only; each nested option has its own factory.
         return (VhdBackingOption)DataObject.New(typeof(VhdBackingOption));
      }

      /// <summary>
      /// Adds nothing to FileBackingOption, so code that tells the kinds apart has to test the
      /// type, for example with is VhdBackingOption.VhdFixedBackingOption.
      /// </summary>
      [Serializable]
      [VmodlVersion("xhm.version.version1")]
      public class VhdFixedBackingOption
         : Vmomi.Vm.Device.VirtualDeviceOption.FileBackingOption {
         public static VhdFixedBackingOption NewInstance() {
            // Passing typeof(VhdFixedBackingOption) is what makes the instance this kind rather
            // than a bare FileBackingOption; the cast throws if DataObject.New returns another
            // type.
            return (VhdFixedBackingOption)DataObject.New(typeof(VhdFixedBackingOption));
         }
      }

      /// <summary>
      /// Array of VhdFixedBackingOption
      /// </summary>
      [Serializable]
      public class VhdFixedBackingOptionArray : ArrayObject {
         public VhdFixedBackingOptionArray() {}

         public VhdFixedBackingOptionArray(int capacity) : base(capacity) {}

         public VhdFixedBackingOptionArray(VhdFixedBackingOption[] c) : base(c) {}

         /// <summary>
         /// Builds a new wrapper over the given array; the conversion is implicit, so call sites
         /// need no cast.
         /// </summary>
         public static implicit operator VhdFixedBackingOptionArray(VhdFixedBackingOption[] rhs) {
            return new VhdFixedBackingOptionArray(rhs);
         }

         /// <summary>
         /// Each array wrapper is typed to its own kind: reading an element of another kind, such
         /// as a VhdDynamicBackingOption, throws InvalidCastException here.
         /// </summary>
         public new VhdFixedBackingOption this[int index] {get {return (VhdFixedBackingOption)base.GetElement(index);}}
         public void Append(VhdFixedBackingOption item) { base.Append(item); }
         public void Insert(int index, VhdFixedBackingOption val) { base.Insert(index, val); }
         public void Remove(VhdFixedBackingOption item) { base.Remove(item); }
      }

      /// <summary>
      /// Same shape as the fixed option; only the type name differs.
      /// </summary>
      [Serializable]
      [VmodlVersion("xhm.version.version1")]
      public class VhdDifferencingBackingOption
         : Vmomi.Vm.Device.VirtualDeviceOption.FileBackingOption {
         public static VhdDifferencingBackingOption NewInstance() {
            return (VhdDifferencingBackingOption)DataObject.New(typeof(VhdDifferencingBackingOption));
         }
      }

      /// <summary>
      /// Array of VhdDifferencingBackingOption
      /// </summary>
      [Serializable]
      public class VhdDifferencingBackingOptionArray : ArrayObject {
         public VhdDifferencingBackingOptionArray() {}

         public VhdDifferencingBackingOptionArray(int capacity) : base(capacity) {}

         public VhdDifferencingBackingOptionArray(VhdDifferencingBackingOption[] c) : base(c) {}

         /// <summary>
         /// Same implicit wrapping as the other option arrays, typed to the differencing kind.
         /// </summary>
         public static implicit operator VhdDifferencingBackingOptionArray(VhdDifferencingBackingOption[] rhs) {
            return new VhdDifferencingBackingOptionArray(rhs);
         }

         public new VhdDifferencingBackingOption this[int index] {get {return (VhdDifferencingBackingOption)base.GetElement(index);}}
         public void Append(VhdDifferencingBackingOption item) { base.Append(item); }
         public void Insert(int index, VhdDifferencingBackingOption val) { base.Insert(index, val); }
         public void Remove(VhdDifferencingBackingOption item) { base.Remove(item); }
      }

      /// <summary>
      /// Another empty subclass; its type identity is its whole content.
      /// </summary>
      [Serializable]
      [VmodlVersion("xhm.version.version1")]
      public class VhdDynamicBackingOption
         : Vmomi.Vm.Device.VirtualDeviceOption.FileBackingOption {
         public static VhdDynamicBackingOption NewInstance() {
            return (VhdDynamicBackingOption)DataObject.New(typeof(VhdDynamicBackingOption));
         }
      }

      /// <summary>
      /// Array of VhdDynamicBackingOption
      /// </summary>
      [Serializable]
      public class VhdDynamicBackingOptionArray : ArrayObject {
         public VhdDynamicBackingOptionArray() {}

         public VhdDynamicBackingOptionArray(int capacity) : base(capacity) {}

         public VhdDynamicBackingOptionArray(VhdDynamicBackingOption[] c) : base(c) {}

         public static implicit operator VhdDynamicBackingOptionArray(VhdDynamicBackingOption[] rhs) {
            return new VhdDynamicBackingOptionArray(rhs);
         }

         public new VhdDynamicBackingOption this[int index] {get {return (VhdDynamicBackingOption)base.GetElement(index);}}
         public void Append(VhdDynamicBackingOption item) { base.Append(item); }
         public void Insert(int index, VhdDynamicBackingOption val) { base.Insert(index, val); }
         public void Remove(VhdDynamicBackingOption item) { base.Remove(item); }
      }

      /// <summary>
      /// The raw disk option shares the FileBackingOption base with the three VHD kinds, so it too
      /// is told apart only by its type.
      /// </summary>
      [Serializable]
      [VmodlVersion("xhm.version.version1")]
      public class RawDiskBackingOption
         : Vmomi.Vm.Device.VirtualDeviceOption.FileBackingOption {
         public static RawDiskBackingOption NewInstance() {
            return (RawDiskBackingOption)DataObject.New(typeof(RawDiskBackingOption));
         }
      }

      /// <summary>
      /// Array of RawDiskBackingOption
      /// </summary>
      [Serializable]
      public class RawDiskBackingOptionArray : ArrayObject {
         public RawDiskBackingOptionArray() {}

         public RawDiskBackingOptionArray(int capacity) : base(capacity) {}

         public RawDiskBackingOptionArray(RawDiskBackingOption[] c) : base(c) {}

         /// <summary>
         /// Wraps a RawDiskBackingOption[] in a new wrapper, just as the other three option arrays
         /// do for their kinds.
         /// </summary>
         public static implicit operator RawDiskBackingOptionArray(RawDiskBackingOption[] rhs) {
            return new RawDiskBackingOptionArray(rhs);
         }

         public new RawDiskBackingOption this[int index] {get {return (RawDiskBackingOption)base.GetElement(index);}}
         public void Append(RawDiskBackingOption item) { base.Append(item); }
         public void Insert(int index, RawDiskBackingOption val) { base.Insert(index, val); }
         public void Remove(RawDiskBackingOption item) { base.Remove(item); }
      }
   }

   /// <summary>
   /// Array of VhdBackingOption
   /// </summary>
   [Serializable]
   public class VhdBackingOptionArray : ArrayObject {
      public VhdBackingOptionArray() {}

      public VhdBackingOptionArray(int capacity) : base(capacity) {}

      public VhdBackingOptionArray(VhdBackingOption[] c) : base(c) {}

      public static implicit operator VhdBackingOptionArray(VhdBackingOption[] rhs) {
         return new VhdBackingOptionArray(rhs);
      }

      /// <summary>
      /// A typed read-only indexer over the outer type. The nested option kinds derive from
      /// FileBackingOption, not from VhdBackingOption, so reading one through this wrapper throws
      /// InvalidCastException.
      /// </summary>
      public new VhdBackingOption this[int index] {get {return (VhdBackingOption)base.GetElement(index);}}
      public void Append(VhdBackingOption item) { base.Append(item); }
      public void Insert(int index, VhdBackingOption val) { base.Insert(index, val); }
      public void Remove(VhdBackingOption item) { base.Remove(item); }
   }
}
