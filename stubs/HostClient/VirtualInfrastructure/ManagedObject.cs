// Stand-in for the host client's runtime library (VirtualInfrastructure): managed-object references and data objects.
// Every call and property read of a managed object goes to its service (VmomiSupport.Service.Dispatch).
using System;
using System.Collections;
using System.Reflection;

namespace VirtualInfrastructure
{
   /// <summary>A reference to an object on a server: its type, its id and the service it lives on.</summary>
   [Serializable]
   public class ManagedObject
   {
      private string _serverUuid;

      protected ManagedObject() { }

      public string Id { get; internal set; }

      /// <summary>The uuid naming this object across servers (see ToGuid).</summary>
      public string Suid
      {
         get
         {
            string wireType = Service != null ? Service.Names.WireType(GetType()) : null;
            return ToGuid(ServerUuid, wireType ?? GetType().Name, Id);
         }
      }

      /// <summary>The same uuid as Suid.</summary>
      public string Guid { get { return Suid; } }

      public VmomiSupport.Service Service { get; internal set; }

      /// <summary>The instance uuid of the server the object lives on.</summary>
      public string ServerUuid
      {
         get { return _serverUuid ?? (Service != null ? Service.ServerUuid : null); }
      }

      public object InvokeMethod(MethodName method, object[] args)
      {
         return AttachedService.InvokeMethod(this, method, args);
      }

      public MethodInvocation InvokeMethod(MethodInvocationReturnHandler h, MethodName method, object[] args)
      {
         return AttachedService.InvokeMethod(h, this, method, args);
      }

      public object InvokePropertyGet(PropertyPath path)
      {
         return AttachedService.InvokePropertyGet(this, path);
      }

      public PropertyInvocation InvokePropertyGet(PropertyInvocationReturnHandler h, PropertyPath path)
      {
         return AttachedService.InvokePropertyGet(h, this, path);
      }

      private VmomiSupport.Service AttachedService
      {
         get
         {
            if (Service == null)
            {
               throw new MethodFault("The managed object " + this + " is not attached to a service");
            }
            return Service;
         }
      }

      /// <summary>The uuid naming one object of one server: "type:id@serverUuid".</summary>
      public static string ToGuid(string serverUuid, string type, string moId)
      {
         return type + ":" + moId + "@" + serverUuid;
      }

      /// <summary>Splits a uuid made by ToGuid into type, id and server uuid.</summary>
      public static void ParseGuid(string uuid, out string type, out string moId, out string serverUuid)
      {
         int colon = uuid.IndexOf(':');
         int at = uuid.LastIndexOf('@');
         if (colon < 0 || at < colon)
         {
            throw new ArgumentException("Not a managed object uuid: " + uuid);
         }
         type = uuid.Substring(0, colon);
         moId = uuid.Substring(colon + 1, at - colon - 1);
         serverUuid = uuid.Substring(at + 1);
      }

      /// <summary>An object of the given type, named by a uuid, that belongs to no service.</summary>
      public static ManagedObject ConstructDetachedMO(Type type, string uuid)
      {
         string wireType, moId, serverUuid;
         ParseGuid(uuid, out wireType, out moId, out serverUuid);
         ManagedObject mo = Construct(type);
         mo.Id = moId;
         mo._serverUuid = serverUuid;
         return mo;
      }

      internal static ManagedObject Construct(Type type)
      {
         return (ManagedObject)Activator.CreateInstance(type, true);
      }

      public override bool Equals(object obj)
      {
         ManagedObject other = obj as ManagedObject;
         return other != null && other.GetType() == GetType() && other.Id == Id &&
                ReferenceEquals(other.Service, Service) && other._serverUuid == _serverUuid;
      }

      public override int GetHashCode()
      {
         return (Id ?? "").GetHashCode() ^ GetType().GetHashCode();
      }

      public override string ToString()
      {
         return GetType().Name + ":" + Id;
      }
   }

   /// <summary>A value that compares by content.</summary>
   public interface IValueEssential
   {
      bool IsEquivalent(object other);
   }

   /// <summary>Base of the data objects: created through New, compared by the values of their properties.</summary>
   [Serializable]
   public abstract class DataObject : IValueEssential
   {
      public static DataObject New(Type type)
      {
         DataObject obj = (DataObject)Activator.CreateInstance(type, true);
         obj.InitArrays();
         return obj;
      }

      /// <summary>Array-valued properties start as empty arrays, so callers can append to them.</summary>
      private void InitArrays()
      {
         foreach (PropertyInfo p in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
         {
            if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0 &&
                typeof(ArrayObject).IsAssignableFrom(p.PropertyType) && !p.PropertyType.IsAbstract &&
                p.GetValue(this, null) == null)
            {
               p.SetValue(this, Activator.CreateInstance(p.PropertyType), null);
            }
         }
      }

      public bool IsEquivalent(object other)
      {
         return Equivalent(this, other);
      }

      /// <summary>A copy of the same type whose data-object and array values are copies too.</summary>
      public DataObject ValueClone()
      {
         DataObject copy = (DataObject)Activator.CreateInstance(GetType(), true);
         foreach (PropertyInfo p in GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
         {
            if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
            {
               p.SetValue(copy, CloneValue(p.GetValue(this, null)), null);
            }
         }
         return copy;
      }

      /// <summary>Data objects and arrays are copied; anything else (managed objects, strings, numbers) is shared.</summary>
      internal static object CloneValue(object value)
      {
         DataObject d = value as DataObject;
         if (d != null)
         {
            return d.ValueClone();
         }
         ArrayObject a = value as ArrayObject;
         return a != null ? a.ValueClone() : value;
      }

      internal static bool Equivalent(object x, object y)
      {
         if (ReferenceEquals(x, y))
         {
            return true;
         }
         if (x == null || y == null || x.GetType() != y.GetType())
         {
            return false;
         }
         if (x is DataObject)
         {
            foreach (PropertyInfo p in x.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
               if (p.GetIndexParameters().Length == 0 && p.CanRead &&
                   !Equivalent(p.GetValue(x, null), p.GetValue(y, null)))
               {
                  return false;
               }
            }
            return true;
         }
         if (x is ArrayObject)
         {
            ArrayObject a = (ArrayObject)x, b = (ArrayObject)y;
            if (a.Count != b.Count)
            {
               return false;
            }
            for (int i = 0; i < a.Count; i++)
            {
               if (!Equivalent(a.GetElement(i), b.GetElement(i)))
               {
                  return false;
               }
            }
            return true;
         }
         return x.Equals(y);
      }
   }
}
