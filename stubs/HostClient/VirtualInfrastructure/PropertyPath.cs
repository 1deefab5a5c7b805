// Stand-in for the host client's runtime library (VirtualInfrastructure): property paths and method names.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace VirtualInfrastructure
{
   /// <summary>
   /// A property of a managed object or data type, named by its wire path ("runtime.powerState")
   /// below a provider type. Two paths are equal when provider and path are.
   /// </summary>
   [Serializable]
   public class PropertyPath
   {
      private readonly Type _provider;
      private readonly string _path;
      private readonly Type _propertyType;

      public PropertyPath(Type provider, string path) : this(provider, path, null) { }

      public PropertyPath(Type provider, string path, Type propertyType)
      {
         _provider = provider;
         _path = path ?? "";
         _propertyType = propertyType;
      }

      /// <summary>The type the path starts from.</summary>
      public Type Provider { get { return _provider; } }

      /// <summary>
      /// The type of the value the path names: as given, else as the provider's meta type says
      /// (null where neither does).
      /// </summary>
      public virtual Type PropertyType { get { return _propertyType ?? MetaPropertyType(); } }

      /// <summary>
      /// Follows the path member by member through the provider's meta type
      /// (VmomiSupport.MetaTypes.Vmomi.VirtualMachine for Vmomi.VirtualMachine), as a path written
      /// with the meta types would be built.
      /// </summary>
      private Type MetaPropertyType()
      {
         Type meta = _provider == null ? null : _provider.Assembly.GetType("VmomiSupport.MetaTypes." + _provider.FullName);
         PropertyInfo root = meta == null ? null : meta.GetProperty("PropertyPath", BindingFlags.Public | BindingFlags.Static);
         object node = root == null ? null : root.GetValue(null, null);
         foreach (string member in _path.Split('.'))
         {
            PropertyInfo next = node == null ? null : node.GetType().GetProperty(member, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            node = next == null ? null : next.GetValue(node, null);
         }
         PropertyPath last = node as PropertyPath;
         return last == null ? null : last is VmomiSupport.PropertyContainer ? last.PropertyType : last._propertyType;
      }

      /// <summary>The wire path, e.g. "summary.config.name".</summary>
      public string Value { get { return _path; } }

      public string ToPathString() { return _path; }

      /// <summary>The first member of the path with its array key, e.g. latestPage["task-12"] of latestPage["task-12"].state.</summary>
      public PropertyPath Top
      {
         get { return new PropertyPath(_provider, _path.Substring(0, TopLength())); }
      }

      /// <summary>The rest of the path below Top (e.g. "state"), or null when the path has one member.</summary>
      public PropertyPath NestedProperty
      {
         get
         {
            int top = TopLength();
            return top < _path.Length ? new PropertyPath(null, _path.Substring(top + 1)) : null;
         }
      }

      /// <summary>The key of the array element the path ends at ("task-12" of latestPage["task-12"]), or null.</summary>
      public string ArrayKey
      {
         get
         {
            if (!_path.EndsWith("]"))
            {
               return null;
            }
            string key = _path.Substring(_path.LastIndexOf('[') + 1).TrimEnd(']');
            return key.Length >= 2 && key[0] == '"' && key[key.Length - 1] == '"' ? key.Substring(1, key.Length - 2) : key;
         }
      }

      /// <summary>The length of the first member with its key: up to the first '.' outside quotes.</summary>
      private int TopLength()
      {
         bool quoted = false;
         for (int i = 0; i < _path.Length; i++)
         {
            if (_path[i] == '"')
            {
               quoted = !quoted;
            }
            else if (_path[i] == '.' && !quoted)
            {
               return i;
            }
         }
         return _path.Length;
      }

      /// <summary>A plain path with the same provider, path and type (drops the meta-type wrapper).</summary>
      public PropertyPath ToPropertyPath()
      {
         return new PropertyPath(_provider, _path, PropertyType);
      }

      public static bool operator ==(PropertyPath x, PropertyPath y)
      {
         if (ReferenceEquals(x, y))
         {
            return true;
         }
         if ((object)x == null || (object)y == null)
         {
            return false;
         }
         return x._provider == y._provider && x._path == y._path;
      }

      public static bool operator !=(PropertyPath x, PropertyPath y) { return !(x == y); }

      public override bool Equals(object obj) { return this == (obj as PropertyPath); }

      public override int GetHashCode()
      {
         return _path.GetHashCode() ^ (_provider == null ? 0 : _provider.GetHashCode());
      }

      public override string ToString()
      {
         return (_provider == null ? "" : _provider.Name + ":") + _path;
      }
   }

   [Serializable]
   public class PropertyPathArray : ArrayObject
   {
      public PropertyPathArray() { }
      public PropertyPathArray(int capacity) : base(capacity) { }
      public PropertyPathArray(PropertyPath[] c) : base(c) { }
      public static implicit operator PropertyPathArray(PropertyPath[] rhs) { return new PropertyPathArray(rhs); }
      public new PropertyPath this[int index] { get { return (PropertyPath)GetElement(index); } }
      public void Append(PropertyPath item) { base.Append(item); }
   }

   /// <summary>A method of a managed-object type: its CLR name and its API (vmodl) name.</summary>
   [Serializable]
   public sealed class MethodName
   {
      private MethodInfo _methodInfo;

      public MethodName(Type type, string name, string vmodlName)
      {
         Type = type;
         Name = name;
         VmodlName = vmodlName;
      }

      /// <summary>The managed-object type the name was made for.</summary>
      public Type Type { get; private set; }

      /// <summary>The CLR method name, e.g. "PowerOn".</summary>
      public string Name { get; private set; }

      /// <summary>The API name, e.g. "powerOn".</summary>
      public string VmodlName { get; private set; }

      /// <summary>The synchronous proxy method of that name.</summary>
      public MethodInfo MethodInfo
      {
         get
         {
            if (_methodInfo == null)
            {
               foreach (MethodInfo m in Type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
               {
                  ParameterInfo[] ps = m.GetParameters();
                  if (m.Name == Name &&
                      (ps.Length == 0 || ps[ps.Length - 1].ParameterType != typeof(MethodInvocationReturnHandler)))
                  {
                     _methodInfo = m;
                     break;
                  }
               }
            }
            return _methodInfo;
         }
      }

      public override bool Equals(object obj)
      {
         MethodName m = obj as MethodName;
         return m != null && m.Type == Type && m.Name == Name;
      }

      public override int GetHashCode() { return Name.GetHashCode() ^ Type.GetHashCode(); }

      public override string ToString() { return Type.Name + "." + Name; }
   }

   /// <summary>Hands out the method names of one type: provider[clrName, vmodlName].</summary>
   public class MethodNameProvider
   {
      private readonly Type _type;

      public MethodNameProvider(Type type) { _type = type; }

      public MethodName this[string name, string vmodlName]
      {
         get { return new MethodName(_type, name, vmodlName); }
      }
   }
}
