// Stand-in for the host API's data types and managed objects (Vmomi): the property collector, its specs,
// results and updates (wire operations RetrieveContents, CreateFilter, WaitForUpdates, DestroyPropertyFilter).
using System;
using VirtualInfrastructure;

namespace Vmomi.Core
{
   [Serializable]
   public class PropertyCollector : ManagedObject
   {
      protected internal PropertyCollector() { }

      public ObjectContentArray RetrieveContents(FilterSpecArray specSet)
      {
         return (ObjectContentArray)InvokeMethod(VmomiSupport.MetaTypes.Vmomi.Core.PropertyCollector.RetrieveContents, new object[] { specSet });
      }

      public MethodInvocation RetrieveContents(FilterSpecArray specSet, MethodInvocationReturnHandler h)
      {
         return InvokeMethod(h, VmomiSupport.MetaTypes.Vmomi.Core.PropertyCollector.RetrieveContents, new object[] { specSet });
      }

      public PropertyFilter CreateFilter(FilterSpec spec, bool partialUpdates)
      {
         return (PropertyFilter)InvokeMethod(VmomiSupport.MetaTypes.Vmomi.Core.PropertyCollector.CreateFilter, new object[] { spec, partialUpdates });
      }

      /// <summary>The changes after the given version ("" for all); the server may answer null when it has none.</summary>
      public UpdateSet WaitForUpdates(string version)
      {
         return (UpdateSet)InvokeMethod(VmomiSupport.MetaTypes.Vmomi.Core.PropertyCollector.WaitForUpdates, new object[] { version });
      }

      [Serializable]
      public class PropertyFilter : ManagedObject
      {
         protected internal PropertyFilter() { }

         public void DestroyPropertyFilter()
         {
            InvokeMethod(VmomiSupport.MetaTypes.Vmomi.Core.PropertyCollector.DestroyPropertyFilter, new object[0]);
         }
      }

      [Serializable]
      public class FilterSpec : DynamicData
      {
         public static FilterSpec NewInstance() { return (FilterSpec)DataObject.New(typeof(FilterSpec)); }
         public ObjectSpecArray ObjectSet { get; set; }
         public PropertySpecArray PropSet { get; set; }
      }

      [Serializable]
      public class ObjectSpec : DynamicData
      {
         public static ObjectSpec NewInstance() { return (ObjectSpec)DataObject.New(typeof(ObjectSpec)); }
         public ManagedObject Obj { get; set; }
         /// <summary>Leaves the object's own properties out; it only starts the traversals.</summary>
         public bool Skip { get; set; }
         public SelectionSpecArray SelectSet { get; set; }
      }

      /// <summary>Which properties to report for objects of a type (and its subtypes).</summary>
      [Serializable]
      public class PropertySpec : DynamicData
      {
         public static PropertySpec NewInstance() { return (PropertySpec)DataObject.New(typeof(PropertySpec)); }
         public Type Type { get; set; }
         public bool All { get; set; }
         public PropertyPathArray PathSet { get; set; }
      }

      [Serializable]
      public class SelectionSpec : DynamicData
      {
         public static SelectionSpec NewInstance() { return (SelectionSpec)DataObject.New(typeof(SelectionSpec)); }
         public string Name { get; set; }
      }

      /// <summary>Follows Path from objects of Type to the objects it names, then applies SelectSet to those.</summary>
      [Serializable]
      public class TraversalSpec : SelectionSpec
      {
         public static new TraversalSpec NewInstance() { return (TraversalSpec)DataObject.New(typeof(TraversalSpec)); }
         public Type Type { get; set; }
         public PropertyPath Path { get; set; }
         public bool Skip { get; set; }
         public SelectionSpecArray SelectSet { get; set; }
      }

      [Serializable]
      public class ObjectContent : DynamicData
      {
         public static ObjectContent NewInstance() { return (ObjectContent)DataObject.New(typeof(ObjectContent)); }
         public ManagedObject Obj { get; set; }
         public DynamicPropertyArray PropSet { get; set; }
      }

      /// <summary>
      /// The host API's object update also carries a missingSet for properties it could not read;
      /// this stub leaves it out, so such failures never show here.
      /// </summary>
      [Serializable]
      public class ObjectUpdate : DynamicData
      {
         public enum Kind { modify, enter, leave }

         public static ObjectUpdate NewInstance() { return (ObjectUpdate)DataObject.New(typeof(ObjectUpdate)); }
         [FilteredAs("kind")]
         public Kind Kind_ { get; set; }
         public ManagedObject Obj { get; set; }
         public ChangeArray ChangeSet { get; set; }
      }

      [Serializable]
      public class Change : DynamicData
      {
         public enum Op { add, remove, assign, indirectRemove }

         public static Change NewInstance() { return (Change)DataObject.New(typeof(Change)); }
         public PropertyPath Name { get; set; }
         [FilteredAs("op")]
         public Op Op_ { get; set; }
         public object Val { get; set; }
      }

      /// <summary>
      /// This stub also drops the missingSet that the host API's filter update uses for objects it
      /// could not reach.
      /// </summary>
      [Serializable]
      public class FilterUpdate : DynamicData
      {
         public static FilterUpdate NewInstance() { return (FilterUpdate)DataObject.New(typeof(FilterUpdate)); }
         public PropertyFilter Filter { get; set; }
         public ObjectUpdateArray ObjectSet { get; set; }
      }

      /// <summary>
      /// The host API's update set also has a truncated flag for updates split over several calls;
      /// this stub holds only Version and FilterSet.
      /// </summary>
      [Serializable]
      public class UpdateSet : DynamicData
      {
         public static UpdateSet NewInstance() { return (UpdateSet)DataObject.New(typeof(UpdateSet)); }
         public string Version { get; set; }
         public FilterUpdateArray FilterSet { get; set; }
      }

      [Serializable]
      public class FilterSpecArray : ArrayObject
      {
         public FilterSpecArray() { }
         public FilterSpecArray(FilterSpec[] c) : base(c) { }
         public static implicit operator FilterSpecArray(FilterSpec[] rhs) { return new FilterSpecArray(rhs); }
         public new FilterSpec this[int index] { get { return (FilterSpec)GetElement(index); } }
         public void Append(FilterSpec item) { base.Append(item); }
      }

      [Serializable]
      public class ObjectSpecArray : ArrayObject
      {
         public ObjectSpecArray() { }
         public ObjectSpecArray(ObjectSpec[] c) : base(c) { }
         public static implicit operator ObjectSpecArray(ObjectSpec[] rhs) { return new ObjectSpecArray(rhs); }
         public new ObjectSpec this[int index] { get { return (ObjectSpec)GetElement(index); } }
         public void Append(ObjectSpec item) { base.Append(item); }
      }

      [Serializable]
      public class PropertySpecArray : ArrayObject
      {
         public PropertySpecArray() { }
         public PropertySpecArray(PropertySpec[] c) : base(c) { }
         public static implicit operator PropertySpecArray(PropertySpec[] rhs) { return new PropertySpecArray(rhs); }
         public static implicit operator PropertySpec[](PropertySpecArray rhs) { return rhs == null ? null : (PropertySpec[])rhs.ToArray(); }
         public new PropertySpec this[int index] { get { return (PropertySpec)GetElement(index); } }
         public void Append(PropertySpec item) { base.Append(item); }
      }

      [Serializable]
      public class SelectionSpecArray : ArrayObject
      {
         public SelectionSpecArray() { }
         public SelectionSpecArray(SelectionSpec[] c) : base(c) { }
         public static implicit operator SelectionSpecArray(SelectionSpec[] rhs) { return new SelectionSpecArray(rhs); }
         public new SelectionSpec this[int index] { get { return (SelectionSpec)GetElement(index); } }
         public void Append(SelectionSpec item) { base.Append(item); }
      }

      [Serializable]
      public class ObjectContentArray : ArrayObject
      {
         public ObjectContentArray() { }
         public ObjectContentArray(ObjectContent[] c) : base(c) { }
         public static implicit operator ObjectContentArray(ObjectContent[] rhs) { return new ObjectContentArray(rhs); }
         public new ObjectContent this[int index] { get { return (ObjectContent)GetElement(index); } }
         public void Append(ObjectContent item) { base.Append(item); }
      }

      [Serializable]
      public class ObjectUpdateArray : ArrayObject
      {
         public ObjectUpdateArray() { }
         public ObjectUpdateArray(ObjectUpdate[] c) : base(c) { }
         public static implicit operator ObjectUpdateArray(ObjectUpdate[] rhs) { return new ObjectUpdateArray(rhs); }
         public new ObjectUpdate this[int index] { get { return (ObjectUpdate)GetElement(index); } }
         public void Append(ObjectUpdate item) { base.Append(item); }
      }

      [Serializable]
      public class ChangeArray : ArrayObject
      {
         public ChangeArray() { }
         public ChangeArray(Change[] c) : base(c) { }
         public static implicit operator ChangeArray(Change[] rhs) { return new ChangeArray(rhs); }
         public new Change this[int index] { get { return (Change)GetElement(index); } }
         public void Append(Change item) { base.Append(item); }
      }

      [Serializable]
      public class FilterUpdateArray : ArrayObject
      {
         public FilterUpdateArray() { }
         public FilterUpdateArray(FilterUpdate[] c) : base(c) { }
         public static implicit operator FilterUpdateArray(FilterUpdate[] rhs) { return new FilterUpdateArray(rhs); }
         public new FilterUpdate this[int index] { get { return (FilterUpdate)GetElement(index); } }
         public void Append(FilterUpdate item) { base.Append(item); }
      }
   }
}
