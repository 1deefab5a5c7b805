/*
 * Defines one inventory change, meaning a change set, an update kind and the affected node,
 * together with a typed array of such changes. These arrays are what XhmUpdatesHandler delegates
 * receive.
 */
namespace torveTia {
   using System;
   using static Vmomi.Core.PropertyCollector;
   using VirtualInfrastructure;

   public class XhmObjectUpdate {
       protected ChangeArray mChangeSet;
       protected ObjectUpdate.Kind mKind_;
       protected InventoryTreeNode mNode;
       /// <summary>
       /// Null unless the update has been grouped with others. Only code inside this assembly can
       /// set it.
       /// </summary>
       internal XhmObjectUpdateArray RelatedUpdates = null;
       /// <summary>
       /// Defaults to false, so an update is delivered unless internal code marks it.
       /// </summary>
       internal bool DoNotNotify = false;

      public XhmObjectUpdate() {
      }
      
      public ChangeArray ChangeSet {
         get { return mChangeSet; }
         set { mChangeSet = value; }
      }
      
      public ObjectUpdate.Kind Kind_ {
         get { return mKind_; }
         set { mKind_ = value; }
      }
      
      public InventoryTreeNode Node {
         get { return mNode; }
         set { mNode = value; }
      }
      
      public static XhmObjectUpdate NewInstance() {
         return new XhmObjectUpdate();
      }
   }

   public class XhmObjectUpdateArray : ArrayObject {
      public XhmObjectUpdateArray() { 
      }

      public XhmObjectUpdateArray(Int32 capacity) : base(capacity) {
      }

      public XhmObjectUpdateArray(XhmObjectUpdate[] c) : base(c) { 
      }
      
      /// <summary>
      /// Uses as, so an element that is not an XhmObjectUpdate reads as null instead of throwing.
      /// </summary>
      public XhmObjectUpdate this[int index] {
         get { return GetElement(index) as XhmObjectUpdate; }
      }
      
      public void Append(XhmObjectUpdate item) {
         base.Append(item);
      }
      
      public void Insert(int index, XhmObjectUpdate val) {
         base.Insert(index, val);
      }
      
      public void Remove(XhmObjectUpdate item) {
         base.Remove(item);
      }
     
      /// <summary>
      /// Lets a plain XhmObjectUpdate[] be passed wherever the array type is expected, by wrapping
      /// it through the array constructor.
      /// </summary>
      public static implicit operator XhmObjectUpdateArray(XhmObjectUpdate[] rhs) {
         return new XhmObjectUpdateArray(rhs);
      }
   }
}
