// Stand-in for the host client's runtime library (VirtualInfrastructure): the array wrappers of the API's data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace VirtualInfrastructure
{
   /// <summary>
   /// A growable list of elements; typed subclasses add an indexer "this[int]" whose type is the element type.
   /// </summary>
   [Serializable]
   public class ArrayObject : IEnumerable, IValueEssential
   {
      private readonly List<object> _items;

      public ArrayObject() { _items = new List<object>(); }

      public ArrayObject(int capacity) { _items = new List<object>(capacity); }

      public ArrayObject(ICollection c)
      {
         _items = new List<object>(c == null ? 0 : c.Count);
         if (c != null)
         {
            foreach (object o in c)
            {
               _items.Add(o);
            }
         }
      }

      public int Count { get { return _items.Count; } }

      public int Length { get { return _items.Count; } }

      public object this[int index]
      {
         get { return _items[index]; }
         set { _items[index] = value; }
      }

      public object GetElement(int index) { return _items[index]; }

      public void Append(object item) { _items.Add(item); }

      public void Insert(int index, object item) { _items.Insert(index, item); }

      public void Remove(object item) { _items.Remove(item); }

      public void RemoveAt(int index) { _items.RemoveAt(index); }

      public void Clear() { _items.Clear(); }

      public bool Contains(object item) { return _items.Contains(item); }

      public int IndexOf(object item) { return _items.IndexOf(item); }

      /// <summary>A typed CLR array (e.g. int[] for IntArray) holding the elements.</summary>
      public Array ToArray()
      {
         Array result = Array.CreateInstance(GetElementType(GetType()), _items.Count);
         for (int i = 0; i < _items.Count; i++)
         {
            result.SetValue(_items[i], i);
         }
         return result;
      }

      public IEnumerator GetEnumerator() { return _items.GetEnumerator(); }

      /// <summary>The type of the elements (see GetElementType).</summary>
      public Type ElementType { get { return GetElementType(GetType()); } }

      /// <summary>A copy of the same array type whose data-object and array elements are copies too.</summary>
      public ArrayObject ValueClone()
      {
         ArrayObject copy = (ArrayObject)Activator.CreateInstance(GetType(), true);
         foreach (object item in _items)
         {
            copy._items.Add(DataObject.CloneValue(item));
         }
         return copy;
      }

      /// <summary>Same length and equivalent elements, in order.</summary>
      public bool IsEquivalent(object other) { return DataObject.Equivalent(this, other); }

      /// <summary>The element type of an array class: the type of its most derived int indexer.</summary>
      public static Type GetElementType(Type arrayType)
      {
         for (Type t = arrayType; t != null && t != typeof(ArrayObject); t = t.BaseType)
         {
            foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
               ParameterInfo[] ps = p.GetIndexParameters();
               if (ps.Length == 1 && ps[0].ParameterType == typeof(int))
               {
                  return p.PropertyType;
               }
            }
         }
         return typeof(object);
      }

      public override string ToString()
      {
         return GetType().Name + "[" + _items.Count + "]";
      }
   }

   /// <summary>An array of values of any type.</summary>
   [Serializable]
   public class ObjectArray : ArrayObject
   {
      public ObjectArray() { }
      public ObjectArray(object[] c) : base(c) { }
   }

   [Serializable]
   public class StringArray : ArrayObject
   {
      public StringArray() { }
      public StringArray(int capacity) : base(capacity) { }
      public StringArray(string[] c) : base(c) { }
      public static implicit operator StringArray(string[] rhs) { return new StringArray(rhs); }
      public new string this[int index] { get { return (string)GetElement(index); } }
      public void Append(string item) { base.Append(item); }
   }

   [Serializable]
   public class IntArray : ArrayObject
   {
      public IntArray() { }
      public IntArray(int capacity) : base(capacity) { }
      public IntArray(int[] c) : base(c) { }
      public static implicit operator IntArray(int[] rhs) { return new IntArray(rhs); }
      public new int this[int index] { get { return (int)GetElement(index); } }
      public void Append(int item) { base.Append(item); }
   }

   [Serializable]
   public class LongArray : ArrayObject
   {
      public LongArray() { }
      public LongArray(long[] c) : base(c) { }
      public static implicit operator LongArray(long[] rhs) { return new LongArray(rhs); }
      public new long this[int index] { get { return (long)GetElement(index); } }
      public void Append(long item) { base.Append(item); }
   }

   [Serializable]
   public class BoolArray : ArrayObject
   {
      public BoolArray() { }
      public BoolArray(bool[] c) : base(c) { }
      public static implicit operator BoolArray(bool[] rhs) { return new BoolArray(rhs); }
      public new bool this[int index] { get { return (bool)GetElement(index); } }
      public void Append(bool item) { base.Append(item); }
   }

   [Serializable]
   public class TypeArray : ArrayObject
   {
      public TypeArray() { }
      public TypeArray(Type[] c) : base(c) { }
      public static implicit operator TypeArray(Type[] rhs) { return new TypeArray(rhs); }
      public new Type this[int index] { get { return (Type)GetElement(index); } }
      public void Append(Type item) { base.Append(item); }
   }

   [Serializable]
   public class ManagedObjectArray : ArrayObject
   {
      public ManagedObjectArray() { }
      public ManagedObjectArray(ManagedObject[] c) : base(c) { }
      public static implicit operator ManagedObjectArray(ManagedObject[] rhs) { return new ManagedObjectArray(rhs); }
      public new ManagedObject this[int index] { get { return (ManagedObject)GetElement(index); } }
      public void Append(ManagedObject item) { base.Append(item); }
   }

   /// <summary>Raw bytes (e.g. a certificate).</summary>
   [Serializable]
   public class Binary : IValueEssential
   {
      public Binary() { Bytes = new byte[0]; }
      public Binary(byte[] bytes) { Bytes = bytes ?? new byte[0]; }
      public byte[] Bytes { get; set; }
      public static implicit operator Binary(byte[] rhs) { return new Binary(rhs); }
      public static implicit operator byte[](Binary b) { return b == null ? null : b.Bytes; }

      public bool IsEquivalent(object other)
      {
         Binary b = other as Binary;
         if (b == null || b.Bytes.Length != Bytes.Length)
         {
            return false;
         }
         for (int i = 0; i < Bytes.Length; i++)
         {
            if (b.Bytes[i] != Bytes[i])
            {
               return false;
            }
         }
         return true;
      }
   }
}
