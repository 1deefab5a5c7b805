// Stand-in for the management servers (the host client's own and the extension's): the in-memory model both
// are built on. Managed objects keep their properties as the API's data objects, read and written by wire path
// ("runtime.powerState"); one dispatcher keyed by wire operation names; a property collector that walks the
// model by the traversal specs it is sent; update filters that report what changed since the client last asked.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml.Linq;
using VirtualInfrastructure;
using VmomiSupport;
using Vmomi.Fault;
using PC = Vmomi.Core.PropertyCollector;

namespace ManagementServersStub
{
   /// <summary>One managed object of a server's model.</summary>
   public class MObj
   {
      public string Id;
      public Type Type;
      /// <summary>The inventory parent ("parent") and the folder that lists the object ("childEntity").</summary>
      public MObj Parent, Folder;
      public readonly Dictionary<string, object> Props = new Dictionary<string, object>();
      public int Version;

      public bool Is<T>() { return typeof(T).IsAssignableFrom(Type); }

      public ManagedObject Ref { get { return ModelServer.Ref(Type, Id); } }

      public string Name { get { object n; return Props.TryGetValue("name", out n) ? (string)n : Id; } }
   }

   public abstract class ModelServer : ServerEndpoint, IDisposable
   {
      protected delegate object Op(ServerCall call, MObj target);

      /// <summary>What the server keeps per client connection: the user logged in and the update filters.</summary>
      protected class Session
      {
         public string User;
         public readonly List<Filter> Filters = new List<Filter>();
      }

      protected class Filter
      {
         public string Id;
         public PC.FilterSpec Spec;
         /// <summary>What the client was last told, per object id.</summary>
         public readonly Dictionary<string, Snapshot> Last = new Dictionary<string, Snapshot>();
         /// <summary>Whether the objects the filter covered when it was made have been reported as entering.</summary>
         public bool EnteredReported;
      }

      protected class Snapshot
      {
         public MObj Obj;
         public List<KeyValuePair<PropertyPath, object>> Props;
      }

      protected readonly object Lock = new object();
      protected readonly Dictionary<string, Op> Ops = new Dictionary<string, Op>();
      private readonly List<MObj> _objects = new List<MObj>();
      private readonly Dictionary<string, MObj> _byId = new Dictionary<string, MObj>();
      private readonly Dictionary<Service, Session> _sessions = new Dictionary<Service, Session>();
      private int _nextId, _updateVersion;

      /// <summary>How long WaitForUpdates waits for a change before it answers null.</summary>
      public int UpdateWaitMs = 500;

      private readonly List<string> _received = new List<string>();

      public Uri Url { get; private set; }

      protected ModelServer()
      {
         Ops["RetrieveContents"] = (c, t) => RetrieveContents((PC.FilterSpecArray)c.Args[0], c);
         Ops["CreateFilter"] = (c, t) => CreateFilter((PC.FilterSpec)c.Args[0], c);
         Ops["WaitForUpdates"] = (c, t) => WaitForUpdates(c);
      }

      protected void Listen(Uri url)
      {
         Url = url;
         ServerEndpoints.Register(url, this);
      }

      public virtual void Dispose()
      {
         if (Url != null)
         {
            ServerEndpoints.Unregister(Url);
         }
      }

      public object Invoke(ServerCall call)
      {
         lock (Lock)
         {
            _received.Add(call.WireType + (call.WireMethod != null ? "." + call.WireMethod : ":" + call.PropertyPath));
            Check(call);
            if (call.Target is PC.PropertyFilter)
            {
               SessionOf(call).Filters.RemoveAll(f => f.Id == call.Target.Id);
               return null;
            }
            MObj target = Find(call.Target.Id);
            if (target == null)
            {
               throw new ManagedObjectNotFound("The object " + call.Target + " has already been deleted") { Obj = call.Target };
            }
            Op op = null;
            if (call.WireMethod != null && !Ops.TryGetValue(call.WireMethod, out op))
            {
               throw new MethodFault("The server does not support " + call.WireMethod);
            }
            object result = op == null ? Get(target, call.PropertyPath, call) : op(call, target);
            if (call.WireMethod != "WaitForUpdates")
            {
               Monitor.PulseAll(Lock);
            }
            return Out(result, call.Service);
         }
      }

      /// <summary>The calls received so far, as "WireType.operation" or "WireType:path".</summary>
      public List<string> Calls()
      {
         lock (Lock) { return new List<string>(_received); }
      }

      /// <summary>Takes an object out of the model and nothing else, as when it vanishes on the server's side.</summary>
      public void Forget(string id)
      {
         lock (Lock)
         {
            Remove(Find(id));
            Monitor.PulseAll(Lock);
         }
      }

      /// <summary>Refuses a call the server does not take (version, session); nothing by default.</summary>
      protected virtual void Check(ServerCall call) { }

      protected Session SessionOf(ServerCall call)
      {
         Session s;
         if (!_sessions.TryGetValue(call.Service, out s))
         {
            _sessions[call.Service] = s = new Session();
         }
         return s;
      }

      #region objects and their properties

      public static ManagedObject Ref(Type type, string id)
      {
         return ManagedObject.ConstructDetachedMO(type, "model:" + id + "@model");
      }

      protected IEnumerable<MObj> Objects { get { return _objects; } }

      protected MObj Find(string id)
      {
         MObj o;
         return id != null && _byId.TryGetValue(id, out o) ? o : null;
      }

      protected MObj Arg(ServerCall call, int index)
      {
         ManagedObject mo = (ManagedObject)call.Args[index];
         MObj o = Find(mo.Id);
         if (o == null)
         {
            throw new ManagedObjectNotFound("The object " + mo + " has already been deleted") { Obj = mo };
         }
         return o;
      }

      protected IEnumerable<MObj> Children(MObj parent) { return _objects.Where(o => o.Parent == parent).ToList(); }

      protected MObj Add(Type type, string id, MObj parent, MObj folder)
      {
         MObj o = new MObj { Id = id ?? NewId(type.Name.ToLowerInvariant()), Type = type, Parent = parent, Folder = folder };
         _objects.Add(o);
         _byId.Add(o.Id, o);
         return o;
      }

      protected string NewId(string prefix)
      {
         string id;
         do { id = prefix + "-" + ++_nextId; } while (_byId.ContainsKey(id));
         return id;
      }

      /// <summary>Removes the object with the objects below it.</summary>
      protected void Remove(MObj o)
      {
         foreach (MObj c in _objects.Where(c => c.Parent == o || c.Folder == o).ToList())
         {
            Remove(c);
         }
         _objects.Remove(o);
         _byId.Remove(o.Id);
      }

      /// <summary>The value at the path; a member with a key (host["host-9"]) names the item of its array with that key.</summary>
      protected object Get(MObj o, string path, ServerCall call)
      {
         string[] segs = path.Split('.');
         object v = null;
         for (int i = 0; i < segs.Length && (i == 0 || v != null); i++)
         {
            int bracket = segs[i].IndexOf('[');
            string name = bracket < 0 ? segs[i] : segs[i].Substring(0, bracket);
            PropertyInfo p = i == 0 ? null : Member(v.GetType(), name, false);
            v = i == 0 ? Top(o, name, call) : p == null ? null : p.GetValue(v, null);
            if (bracket >= 0 && v is ArrayObject)
            {
               string key = segs[i].Substring(bracket + 1).TrimEnd(']').Trim('"');
               v = ((ArrayObject)v).Cast<object>().FirstOrDefault(item => KeyOf(item) == key);
            }
         }
         return v;
      }

      /// <summary>An array item's key: its Key property (a managed object by its id).</summary>
      private static string KeyOf(object item)
      {
         PropertyInfo p = item.GetType().GetProperty("Key");
         object key = p == null ? null : p.GetValue(item, null);
         return key is ManagedObject ? ((ManagedObject)key).Id : Convert.ToString(key, CultureInfo.InvariantCulture);
      }

      /// <summary>A top-level property: one the server computes, or the stored one.</summary>
      protected virtual object Top(MObj o, string name, ServerCall call)
      {
         switch (name)
         {
            case "parent":
               return o.Parent == null ? null : o.Parent.Ref;
            case "childEntity":
               return RefArray<Vmomi.ManagedEntityArray>(_objects.Where(c => c.Folder == o));
         }
         object v;
         return o.Props.TryGetValue(name, out v) ? v : null;
      }

      protected static T RefArray<T>(IEnumerable<MObj> objs) where T : ArrayObject, new()
      {
         T array = new T();
         foreach (MObj o in objs)
         {
            array.Append(o.Ref);
         }
         return array;
      }

      /// <summary>Sets the value at the path, making the data objects along it as needed.</summary>
      protected static void Set(MObj o, string path, object value)
      {
         int dot = path.IndexOf('.');
         if (dot < 0)
         {
            o.Props[path] = value;
            return;
         }
         string top = path.Substring(0, dot);
         object root;
         if (!o.Props.TryGetValue(top, out root) || root == null)
         {
            o.Props[top] = root = DataObject.New(TopType(o.Type, top));
         }
         SetOn(root, path.Substring(dot + 1), value);
      }

      protected static void SetOn(object obj, string path, object value)
      {
         string[] segs = path.Split('.');
         for (int i = 0; i < segs.Length - 1; i++)
         {
            PropertyInfo p = Member(obj.GetType(), segs[i], true);
            object next = p.GetValue(obj, null);
            if (next == null)
            {
               p.SetValue(obj, next = DataObject.New(p.PropertyType), null);
            }
            obj = next;
         }
         Member(obj.GetType(), segs[segs.Length - 1], true).SetValue(obj, value, null);
      }

      /// <summary>The type of a top-level property: as its meta type or its getter says.</summary>
      protected static Type TopType(Type type, string name)
      {
         Type t = new PropertyPath(type, name).PropertyType;
         if (t != null)
         {
            return t;
         }
         string cap = char.ToUpperInvariant(name[0]) + name.Substring(1);
         MethodInfo getter = type.GetMethod("Get" + cap, Type.EmptyTypes) ?? type.GetMethod("Is" + cap, Type.EmptyTypes);
         return getter != null ? getter.ReturnType : typeof(string);
      }

      /// <summary>The type of the value at a path below a managed-object type (top != null) or a data type.</summary>
      protected static Type PathType(Type type, string path, bool top)
      {
         string[] segs = path.Split('.');
         Type t = top ? TopType(type, segs[0]) : Member(type, segs[0], true).PropertyType;
         for (int i = 1; i < segs.Length; i++)
         {
            t = Member(t, segs[i], true).PropertyType;
         }
         return t;
      }

      /// <summary>A data object's property by its wire name (FilteredAs, else the name with a lower-case first letter).</summary>
      protected static PropertyInfo Member(Type type, string wireName, bool required)
      {
         PropertyInfo found = null;
         foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
         {
            if (p.GetIndexParameters().Length > 0)
            {
               continue;
            }
            FilteredAsAttribute f = (FilteredAsAttribute)Attribute.GetCustomAttribute(p, typeof(FilteredAsAttribute));
            if (f != null ? f.Name == wireName : string.Equals(p.Name, wireName, StringComparison.OrdinalIgnoreCase))
            {
               found = p;
               break;
            }
         }
         if (found == null && required)
         {
            throw new ArgumentException(type.Name + " has no property " + wireName);
         }
         return found;
      }

      /// <summary>A value as written in the data file, of the given type ("@"-less ids for managed objects, lists split at spaces or commas).</summary>
      protected static object Parse(string s, Type t)
      {
         t = Nullable.GetUnderlyingType(t) ?? t;
         if (t.IsEnum)
         {
            return Enum.Parse(t, s, true);
         }
         if (typeof(ManagedObject).IsAssignableFrom(t))
         {
            return Ref(t, s);
         }
         if (typeof(ArrayObject).IsAssignableFrom(t))
         {
            ArrayObject a = (ArrayObject)Activator.CreateInstance(t);
            foreach (string item in s.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
               a.Append(Parse(item, ArrayObject.GetElementType(t)));
            }
            return a;
         }
         if (t == typeof(DateTime))
         {
            return DateTime.Parse(s, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
         }
         return t == typeof(object) ? s : Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
      }

      /// <summary>
      /// Loads an object's properties from a data-file element: each attribute is a wire path with its value,
      /// each child element an item of the array property it names (its attributes are paths in the item).
      /// </summary>
      protected void Load(MObj o, XElement e)
      {
         foreach (XAttribute a in e.Attributes())
         {
            LoadAttribute(o, a.Name.LocalName, a.Value);
         }
         foreach (XElement c in e.Elements())
         {
            LoadChild(o, c);
         }
      }

      protected virtual void LoadAttribute(MObj o, string path, string value)
      {
         if (path != "id")
         {
            Set(o, path, Parse(value, PathType(o.Type, path, true)));
         }
      }

      /// <summary>An item of the array at the path the element names ("datastoreSummary", "config.hardware.device").</summary>
      protected virtual void LoadChild(MObj o, XElement c)
      {
         string name = c.Name.LocalName;
         object array = Stored(o, name);
         if (array == null)
         {
            Set(o, name, array = Activator.CreateInstance(PathType(o.Type, name, true)));
         }
         ((ArrayObject)array).Append(Item(ArrayObject.GetElementType(array.GetType()), c));
      }

      /// <summary>The stored value at the path, or null.</summary>
      protected static object Stored(MObj o, string path)
      {
         string[] segs = path.Split('.');
         object v;
         o.Props.TryGetValue(segs[0], out v);
         for (int i = 1; i < segs.Length && v != null; i++)
         {
            v = Member(v.GetType(), segs[i], true).GetValue(v, null);
         }
         return v;
      }

      /// <summary>
      /// A data object of the type, or of its subtype the "class" attribute names ("VirtualDisk",
      /// "VirtualCdrom.IsoBackingInfo"), with the other attributes as paths in it and each child element
      /// as the data object (or an item of the array) of the property it names.
      /// </summary>
      protected static DataObject Item(Type type, XElement e)
      {
         string sub = (string)e.Attribute("class");
         DataObject item = DataObject.New(sub == null ? type : SubType(type, sub));
         foreach (XAttribute a in e.Attributes().Where(a => a.Name != "class"))
         {
            SetOn(item, a.Name.LocalName, Parse(a.Value, PathType(item.GetType(), a.Name.LocalName, false)));
         }
         foreach (XElement c in e.Elements())
         {
            PropertyInfo p = Member(item.GetType(), c.Name.LocalName, true);
            if (typeof(ArrayObject).IsAssignableFrom(p.PropertyType))
            {
               ArrayObject a = (ArrayObject)p.GetValue(item, null) ?? (ArrayObject)Activator.CreateInstance(p.PropertyType);
               a.Append(Item(ArrayObject.GetElementType(p.PropertyType), c));
               p.SetValue(item, a, null);
            }
            else
            {
               p.SetValue(item, Item(p.PropertyType, c), null);
            }
         }
         return item;
      }

      /// <summary>The loaded type derived from baseType whose full name (nested types joined by '.') ends in name.</summary>
      protected static Type SubType(Type baseType, string name)
      {
         Type t = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).SelectMany(a =>
         {
            try { return a.GetTypes(); }
            catch (ReflectionTypeLoadException x) { return x.Types.Where(y => y != null).ToArray(); }
         }).FirstOrDefault(c => baseType.IsAssignableFrom(c) && ("." + c.FullName.Replace('+', '.')).EndsWith("." + name, StringComparison.Ordinal));
         if (t == null)
         {
            throw new ArgumentException("No type " + name + " derives from " + baseType.Name);
         }
         return t;
      }

      /// <summary>A deep copy; managed-object references are mapped.</summary>
      protected static object Copy(object v, Func<ManagedObject, ManagedObject> map)
      {
         ManagedObject mo = v as ManagedObject;
         if (mo != null)
         {
            return map(mo);
         }
         ArrayObject a = v as ArrayObject;
         if (a != null)
         {
            ArrayObject copy = (ArrayObject)Activator.CreateInstance(a.GetType());
            foreach (object item in a)
            {
               copy.Append(Copy(item, map));
            }
            return copy;
         }
         DataObject d = v as DataObject;
         if (d == null)
         {
            return v;
         }
         DataObject n = DataObject.New(d.GetType());
         foreach (PropertyInfo p in d.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
         {
            if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
            {
               p.SetValue(n, Copy(p.GetValue(d, null), map), null);
            }
         }
         return n;
      }

      /// <summary>A value as the client receives it: a copy whose references are objects of its own service.</summary>
      protected static object Out(object v, Service service)
      {
         return Copy(v, mo => service.ManagedObjects.GetObject(mo.GetType(), mo.Id));
      }

      #endregion

      #region property collector

      private PC.ObjectContentArray RetrieveContents(PC.FilterSpecArray specs, ServerCall call)
      {
         PC.ObjectContentArray result = new PC.ObjectContentArray();
         foreach (PC.FilterSpec spec in specs)
         {
            foreach (Snapshot s in Collect(spec, call, true))
            {
               PC.ObjectContent oc = PC.ObjectContent.NewInstance();
               oc.Obj = s.Obj.Ref;
               foreach (KeyValuePair<PropertyPath, object> p in s.Props)
               {
                  Vmomi.DynamicProperty dp = Vmomi.DynamicProperty.NewInstance();
                  dp.Name = p.Key;
                  dp.Val = p.Value;
                  oc.PropSet.Append(dp);
               }
               result.Append(oc);
            }
         }
         return result;
      }

      /// <summary>
      /// The objects a filter spec names, with the values of the properties its property specs ask for (paths
      /// as sent): each object spec's object, then what its traversal specs reach, recursively.
      /// </summary>
      private List<Snapshot> Collect(PC.FilterSpec spec, ServerCall call, bool strict)
      {
         Dictionary<string, PC.TraversalSpec> named = new Dictionary<string, PC.TraversalSpec>();
         foreach (PC.ObjectSpec os in spec.ObjectSet)
         {
            NameTraversals(os.SelectSet, named);
         }
         List<Snapshot> found = new List<Snapshot>();
         HashSet<MObj> seen = new HashSet<MObj>();
         HashSet<string> walked = new HashSet<string>();
         Action<MObj, bool, PC.SelectionSpecArray> visit = null;
         visit = (o, skip, selects) =>
         {
            if (!skip && seen.Add(o))
            {
               found.Add(new Snapshot { Obj = o, Props = Values(o, spec.PropSet, call) });
            }
            foreach (PC.SelectionSpec sel in selects ?? new PC.SelectionSpecArray())
            {
               PC.TraversalSpec ts = sel as PC.TraversalSpec;
               if (ts == null)
               {
                  named.TryGetValue(sel.Name ?? "", out ts);
               }
               if (ts == null || !ts.Type.IsAssignableFrom(o.Type) || !walked.Add(o.Id + "/" + (ts.Name ?? ts.Path.ToPathString())))
               {
                  continue;
               }
               object next = Get(o, ts.Path.ToPathString(), call);
               foreach (object r in next is ArrayObject ? (IEnumerable<object>)((ArrayObject)next).Cast<object>() : new[] { next })
               {
                  MObj target = r is ManagedObject ? Find(((ManagedObject)r).Id) : null;
                  if (target != null)
                  {
                     visit(target, ts.Skip, ts.SelectSet);
                  }
               }
            }
         };
         foreach (PC.ObjectSpec os in spec.ObjectSet)
         {
            MObj o = os.Obj == null ? null : Find(os.Obj.Id);
            if (o != null)
            {
               visit(o, os.Skip, os.SelectSet);
            }
            else if (strict)
            {
               throw new ManagedObjectNotFound("The object " + os.Obj + " has already been deleted") { Obj = os.Obj };
            }
         }
         return found;
      }

      private static void NameTraversals(PC.SelectionSpecArray selects, Dictionary<string, PC.TraversalSpec> named)
      {
         foreach (PC.SelectionSpec sel in selects ?? new PC.SelectionSpecArray())
         {
            PC.TraversalSpec ts = sel as PC.TraversalSpec;
            if (ts != null && ts.Name != null && !named.ContainsKey(ts.Name))
            {
               named[ts.Name] = ts;
               NameTraversals(ts.SelectSet, named);
            }
         }
      }

      /// <summary>The set values of the paths asked for objects of the type (copies, so later changes don't touch them).</summary>
      private List<KeyValuePair<PropertyPath, object>> Values(MObj o, PC.PropertySpecArray specs, ServerCall call)
      {
         List<KeyValuePair<PropertyPath, object>> values = new List<KeyValuePair<PropertyPath, object>>();
         foreach (PC.PropertySpec ps in specs ?? new PC.PropertySpecArray())
         {
            if (ps.Type == null || !ps.Type.IsAssignableFrom(o.Type))
            {
               continue;
            }
            IEnumerable<PropertyPath> paths = ps.All ? o.Props.Keys.Select(k => new PropertyPath(o.Type, k)).ToList()
                                                     : (ps.PathSet ?? new PropertyPathArray()).Cast<PropertyPath>();
            foreach (PropertyPath path in paths)
            {
               object v = Get(o, path.ToPathString(), call);
               if (v != null)
               {
                  values.Add(new KeyValuePair<PropertyPath, object>(path, Copy(v, mo => mo)));
               }
            }
         }
         return values;
      }

      private ManagedObject CreateFilter(PC.FilterSpec spec, ServerCall call)
      {
         Filter f = new Filter { Id = "filter-" + ++_nextId, Spec = (PC.FilterSpec)Copy(spec, mo => mo) };
         // The filter starts from the model as it is now: the first wait reports these objects as entering
         // with these values, and what changes after as modified.
         foreach (Snapshot s in Collect(f.Spec, call, false))
         {
            f.Last[s.Obj.Id] = s;
         }
         SessionOf(call).Filters.Add(f);
         return Ref(typeof(PC.PropertyFilter), f.Id);
      }

      /// <summary>What changed for the session's filters since it last asked; null when nothing did within UpdateWaitMs.</summary>
      private PC.UpdateSet WaitForUpdates(ServerCall call)
      {
         Session session = SessionOf(call);
         DateTime until = DateTime.UtcNow.AddMilliseconds(UpdateWaitMs);
         while (true)
         {
            PC.FilterUpdateArray updates = new PC.FilterUpdateArray();
            foreach (Filter f in session.Filters.ToList())
            {
               PC.FilterUpdate fu = Diff(f, call);
               if (fu != null)
               {
                  updates.Append(fu);
               }
            }
            if (updates.Count > 0)
            {
               PC.UpdateSet set = PC.UpdateSet.NewInstance();
               set.Version = (++_updateVersion).ToString(CultureInfo.InvariantCulture);
               set.FilterSet = updates;
               return set;
            }
            int left = (int)(until - DateTime.UtcNow).TotalMilliseconds;
            if (left <= 0)
            {
               return null;
            }
            Monitor.Wait(Lock, left);
         }
      }

      private PC.FilterUpdate Diff(Filter f, ServerCall call)
      {
         PC.ObjectUpdateArray objs = new PC.ObjectUpdateArray();
         HashSet<string> present = new HashSet<string>();
         if (!f.EnteredReported)
         {
            foreach (Snapshot s in f.Last.Values)
            {
               PC.ObjectUpdate u = NewUpdate(s.Obj, PC.ObjectUpdate.Kind.enter);
               foreach (KeyValuePair<PropertyPath, object> p in s.Props)
               {
                  u.ChangeSet.Append(Assign(p.Key, p.Value));
               }
               objs.Append(u);
            }
            f.EnteredReported = true;
         }
         foreach (Snapshot cur in Collect(f.Spec, call, false))
         {
            present.Add(cur.Obj.Id);
            Snapshot old;
            f.Last.TryGetValue(cur.Obj.Id, out old);
            PC.ObjectUpdate u = NewUpdate(cur.Obj, old == null ? PC.ObjectUpdate.Kind.enter : PC.ObjectUpdate.Kind.modify);
            foreach (KeyValuePair<PropertyPath, object> p in cur.Props)
            {
               if (old == null || !Same(old.Props.FirstOrDefault(q => q.Key == p.Key).Value, p.Value))
               {
                  u.ChangeSet.Append(Assign(p.Key, p.Value));
               }
            }
            foreach (KeyValuePair<PropertyPath, object> p in old == null ? cur.Props.Take(0) : old.Props)
            {
               if (!cur.Props.Any(q => q.Key == p.Key))
               {
                  u.ChangeSet.Append(Assign(p.Key, null));
               }
            }
            if (old == null || u.ChangeSet.Count > 0)
            {
               objs.Append(u);
            }
            f.Last[cur.Obj.Id] = cur;
         }
         foreach (string gone in f.Last.Keys.Where(id => !present.Contains(id)).ToList())
         {
            objs.Append(NewUpdate(f.Last[gone].Obj, PC.ObjectUpdate.Kind.leave));
            f.Last.Remove(gone);
         }
         if (objs.Count == 0)
         {
            return null;
         }
         PC.FilterUpdate fu = PC.FilterUpdate.NewInstance();
         fu.Filter = (PC.PropertyFilter)Ref(typeof(PC.PropertyFilter), f.Id);
         fu.ObjectSet = objs;
         return fu;
      }

      private static PC.ObjectUpdate NewUpdate(MObj o, PC.ObjectUpdate.Kind kind)
      {
         PC.ObjectUpdate u = PC.ObjectUpdate.NewInstance();
         u.Obj = o.Ref;
         u.Kind_ = kind;
         return u;
      }

      private static PC.Change Assign(PropertyPath name, object value)
      {
         PC.Change c = PC.Change.NewInstance();
         c.Name = name;
         c.Op_ = PC.Change.Op.assign;
         c.Val = value;
         return c;
      }

      private static bool Same(object a, object b)
      {
         return ReferenceEquals(a, b) ||
                (a != null && (a is IValueEssential ? ((IValueEssential)a).IsEquivalent(b) : a.Equals(b)));
      }

      #endregion
   }
}
