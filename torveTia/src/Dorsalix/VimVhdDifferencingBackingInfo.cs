/*
 * Holds the state of a differencing VHD backing as seven optional fields on top of the common
 * BackingInfo base. The numeric and boolean fields are nullable and start as null, so "not
 * reported" stays distinct from zero or false; the string fields also start as null. The
 * properties store and return values unchanged, with FilteredAs naming each one.
 * VhdDifferencingBackingInfoArray wraps ArrayObject for typed access.
 */
using System;
using VirtualInfrastructure;

namespace Dorsalix {
   /// <summary>
   /// Backing for a differencing VHD disk
   /// </summary>
   [VmodlVersion("xhm.version.version1")]
   [Serializable]
   public class VhdDifferencingBackingInfo
      : Vmomi.Vm.Device.VirtualDevice.BackingInfo {
      /// <summary>
      /// default(Nullable&lt;long&gt;) is null, not 0: a backing that never had this set reads back
      /// null, while a reported value of 0 reads 0.
      /// </summary>
      protected System.Nullable<System.Int64> mSpaceUsedInByte = default(System.Nullable<System.Int64>);
      protected System.String mUuid;
      protected System.String mConnection;
      /// <summary>
      /// Parent is a plain string; no link to another backing object is kept or checked here.
      /// </summary>
      protected System.String mParent;
      /// <summary>
      /// Both flags have three states, null, false or true, so callers testing them must handle
      /// null, for example with InSavedState == true.
      /// </summary>
      protected System.Nullable<System.Boolean> mInSavedState = default(System.Nullable<bool>);
      protected System.Nullable<System.Boolean> mInUse = default(System.Nullable<bool>);
      protected System.Nullable<System.Int64> mMaxInternalSize = default(System.Nullable<System.Int64>);

      public static VhdDifferencingBackingInfo NewInstance() {
         // Built through DataObject.New rather than a constructor, then cast back to this type.
         return (VhdDifferencingBackingInfo)DataObject.New(typeof(VhdDifferencingBackingInfo));
      }

      [FilteredAs("spaceUsedInByte"), Optional]
      public System.Nullable<System.Int64> SpaceUsedInByte {
         get {return (System.Nullable<System.Int64>)mSpaceUsedInByte;}
         set {mSpaceUsedInByte = (System.Nullable<System.Int64>)value;}
      }

      [FilteredAs("uuid"), Optional]
      public System.String Uuid {
         get {return (System.String)mUuid;}
         set {mUuid = (System.String)value;}
      }

      [FilteredAs("connection"), Optional]
      public System.String Connection {
         get {return (System.String)mConnection;}
         set {mConnection = (System.String)value;}
      }

      [FilteredAs("parent"), Optional]
      public System.String Parent {
         get {return (System.String)mParent;}
         set {mParent = (System.String)value;}
      }

      [FilteredAs("inSavedState"), Optional]
      public System.Nullable<System.Boolean> InSavedState {
         get {return (System.Nullable<System.Boolean>)mInSavedState;}
         set {mInSavedState = (System.Nullable<System.Boolean>)value;}
      }

      [FilteredAs("inUse"), Optional]
      public System.Nullable<System.Boolean> InUse {
         get {return (System.Nullable<System.Boolean>)mInUse;}
         set {mInUse = (System.Nullable<System.Boolean>)value;}
      }

      [FilteredAs("maxInternalSize"), Optional]
      public System.Nullable<System.Int64> MaxInternalSize {
         get {return (System.Nullable<System.Int64>)mMaxInternalSize;}
         set {mMaxInternalSize = (System.Nullable<System.Int64>)value;}
      }
   }

   /// <summary>
   /// Array of VhdDifferencingBackingInfo
   /// </summary>
   [Serializable]
   public class VhdDifferencingBackingInfoArray
      : ArrayObject
   {
      public VhdDifferencingBackingInfoArray() {}

      public VhdDifferencingBackingInfoArray(int capacity) : base(capacity) {}

      public VhdDifferencingBackingInfoArray(VhdDifferencingBackingInfo[] c) : base(c) {}

      public static implicit operator VhdDifferencingBackingInfoArray(VhdDifferencingBackingInfo[] rhs) {
         return new VhdDifferencingBackingInfoArray(rhs);
      }

      /// <summary>
      /// A read-only typed indexer; changes go through Append, Insert and Remove, and an element of
      /// another type throws on read.
      /// </summary>
      public new VhdDifferencingBackingInfo this[int index] {get {return (VhdDifferencingBackingInfo)base.GetElement(index);}}
      public void Append(VhdDifferencingBackingInfo item) { base.Append(item); }
      public void Insert(int index, VhdDifferencingBackingInfo val) { base.Insert(index, val); }
      public void Remove(VhdDifferencingBackingInfo item) { base.Remove(item); }
   }
}
