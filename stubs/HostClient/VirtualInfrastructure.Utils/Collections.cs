// Stand-in for the host client's utility library (VirtualInfrastructure.Utils): read-only and plain collections.
using System.Collections;
using System.Collections.Generic;

namespace VirtualInfrastructure.Utils
{
   public interface ReadOnlyList<T> : IEnumerable<T>
   {
      int Count { get; }
      T this[int index] { get; }
   }

   /// <summary>A list whose content is copied once and never changes.</summary>
   public class ImmutableList<T> : ReadOnlyList<T>
   {
      private readonly T[] _items;

      public ImmutableList(IEnumerable<T> items)
      {
         _items = new List<T>(items).ToArray();
      }

      public ImmutableList(List<T> items) : this((IEnumerable<T>)items) { }

      public ImmutableList(T[] items) : this((IEnumerable<T>)items) { }

      public ImmutableList(IList<T> items) : this((IEnumerable<T>)items) { }

      public int Count { get { return _items.Length; } }

      public T this[int index] { get { return _items[index]; } }

      public IEnumerator<T> GetEnumerator() { return ((IEnumerable<T>)_items).GetEnumerator(); }

      IEnumerator IEnumerable.GetEnumerator() { return _items.GetEnumerator(); }
   }

   public interface ReadOnlyMap<K, V> : IEnumerable<KeyValuePair<K, V>>
   {
      int Count { get; }
      bool ContainsKey(K key);
      V this[K key] { get; }
   }

   /// <summary>A dictionary whose indexer gives the default value for a missing key.</summary>
   public class Map<K, V> : Dictionary<K, V>, ReadOnlyMap<K, V>
   {
      public Map() { }

      public Map(int capacity) : base(capacity) { }

      public Map(IDictionary<K, V> content) : base(content) { }

      public new V this[K key]
      {
         get { V value; TryGetValue(key, out value); return value; }
         set { base[key] = value; }
      }
   }

   public class Set<T> : HashSet<T>
   {
      public Set() { }

      public Set(int capacity) : base(capacity) { }

      public Set(IEnumerable<T> items) : base(items) { }

      public T[] ToArray()
      {
         T[] result = new T[Count];
         CopyTo(result);
         return result;
      }
   }

   public class Pair<A, B>
   {
      public A First;
      public B Second;

      public Pair() { }

      public Pair(A first, B second)
      {
         First = first;
         Second = second;
      }
   }
}
