// Stand-in for the host client's utility library (VirtualInfrastructure.Utils): command-line options, name maps,
// thread-safe and immutable collections, and the property-collector spec helpers.
using System;
using System.Collections;
using System.Collections.Generic;
using VirtualInfrastructure;
using PC = Vmomi.Core.PropertyCollector;

namespace VirtualInfrastructure.Utils
{
   /// <summary>Options given as "-name value", "/name value" or "-name:value"; a name may repeat.</summary>
   public class CommandLine
   {
      private readonly Dictionary<string, List<string>> _options =
         new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);

      public CommandLine(string[] args)
      {
         string name = null;
         foreach (string arg in args ?? new string[0])
         {
            if (arg.Length > 1 && (arg[0] == '-' || arg[0] == '/'))
            {
               name = arg.TrimStart('-', '/');
               string value = null;
               int colon = name.IndexOfAny(new[] { ':', '=' });
               if (colon > 0)
               {
                  value = name.Substring(colon + 1);
                  name = name.Substring(0, colon);
               }
               if (!_options.ContainsKey(name))
               {
                  _options[name] = new List<string>();
               }
               if (value != null)
               {
                  _options[name].Add(value);
                  name = null;
               }
            }
            else if (name != null)
            {
               _options[name].Add(arg);
               name = null;
            }
         }
      }

      /// <summary>The options of this process.</summary>
      public static CommandLine FromProcess()
      {
         string[] args = Environment.GetCommandLineArgs();
         string[] rest = new string[Math.Max(0, args.Length - 1)];
         Array.Copy(args, 1, rest, 0, rest.Length);
         return new CommandLine(rest);
      }

      public bool IsSpecified(string name)
      {
         return _options.ContainsKey(name);
      }

      /// <summary>The option's first value, or null.</summary>
      public string GetFirstValue(string name)
      {
         List<string> values;
         return _options.TryGetValue(name, out values) && values.Count > 0 ? values[0] : null;
      }

      public string GetValue(string name)
      {
         return GetFirstValue(name);
      }

      public string[] GetValues(string name)
      {
         List<string> values;
         return _options.TryGetValue(name, out values) ? values.ToArray() : new string[0];
      }
   }

   public class String2String : Map<string, string> { }

   public class String2StringArray : Map<string, string[]> { }

   /// <summary>A map copied once and never changed.</summary>
   public class ImmutableMap<K, V> : ReadOnlyMap<K, V>
   {
      private readonly Dictionary<K, V> _map;

      public ImmutableMap(IDictionary<K, V> content)
      {
         _map = new Dictionary<K, V>(content);
      }

      public int Count { get { return _map.Count; } }

      public bool ContainsKey(K key) { return _map.ContainsKey(key); }

      public V this[K key] { get { V v; _map.TryGetValue(key, out v); return v; } }

      public IEnumerator<KeyValuePair<K, V>> GetEnumerator() { return _map.GetEnumerator(); }

      IEnumerator IEnumerable.GetEnumerator() { return _map.GetEnumerator(); }
   }

   /// <summary>A set safe to use from several threads.</summary>
   public class SyncSet<T> : IEnumerable<T>
   {
      private readonly HashSet<T> _set = new HashSet<T>();

      public bool Add(T item) { lock (_set) { return _set.Add(item); } }

      public bool Remove(T item) { lock (_set) { return _set.Remove(item); } }

      public bool Contains(T item) { lock (_set) { return _set.Contains(item); } }

      public int Count { get { lock (_set) { return _set.Count; } } }

      public IEnumerator<T> GetEnumerator()
      {
         lock (_set) { return new List<T>(_set).GetEnumerator(); }
      }

      IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
   }

   /// <summary>Builds property-collector specs from property paths.</summary>
   public static class PropertyCollectorOps
   {
      /// <summary>A spec for the paths on the type of the first path's provider; the paths are kept as given.</summary>
      public static PC.PropertySpec ToPropertySpec(params PropertyPath[] paths)
      {
         PC.PropertySpec spec = PC.PropertySpec.NewInstance();
         spec.Type = paths.Length > 0 ? paths[0].Provider : null;
         foreach (PropertyPath path in paths)
         {
            spec.PathSet.Append(path);
         }
         return spec;
      }

      /// <summary>One spec per provider type among the paths.</summary>
      public static PC.PropertySpecArray ToPropSpecs(params PropertyPath[] paths)
      {
         PC.PropertySpecArray specs = new PC.PropertySpecArray();
         foreach (PropertyPath path in paths)
         {
            Merge2ndInto1st(specs, path);
         }
         return specs;
      }

      /// <summary>Follows the path from objects of its provider type.</summary>
      public static PC.TraversalSpec ToTraversalSpec(PropertyPath path)
      {
         PC.TraversalSpec spec = PC.TraversalSpec.NewInstance();
         spec.Name = path.Provider.Name + "." + path.ToPathString();
         spec.Type = path.Provider;
         spec.Path = path;
         spec.Skip = false;
         return spec;
      }

      /// <summary>
      /// Sets the value at a dotted server path (e.g. "state" or "info.progress") inside the data object,
      /// as a property-collector change reports it.
      /// </summary>
      public static void ApplyChangeToDataObject(PropertyPath path, object value, object target)
      {
         string[] members = path.ToPathString().Split('.');
         object current = target;
         for (int i = 0; i < members.Length; i++)
         {
            System.Reflection.PropertyInfo p = TypeOps.PropertyByWireName(current.GetType(), members[i]);
            if (p == null)
            {
               throw new ArgumentException(current.GetType().Name + " has no property " + members[i] + " (" + path + ")");
            }
            if (i == members.Length - 1)
            {
               p.SetValue(current, value, null);
            }
            else
            {
               current = p.GetValue(current, null);
               if (current == null)
               {
                  throw new ArgumentException("No value at " + members[i] + " (" + path + ")");
               }
            }
         }
      }

      /// <summary>Adds the path to the spec of its provider type (made if missing), unless it is there already.</summary>
      public static void Merge2ndInto1st(PC.PropertySpecArray specs, PropertyPath path)
      {
         foreach (PC.PropertySpec spec in specs)
         {
            if (spec.Type == path.Provider)
            {
               foreach (PropertyPath p in spec.PathSet)
               {
                  if (p == path)
                  {
                     return;
                  }
               }
               spec.PathSet.Append(path);
               return;
            }
         }
         specs.Append(ToPropertySpec(path));
      }
   }
}
