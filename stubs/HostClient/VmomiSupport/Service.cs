// Stand-in for the host client's session layer (VmomiSupport): a connection to one server, its managed
// objects, its events and the calls made through it (sent to the server registered in ServerEndpoints).
using System;
using System.Collections.Generic;
using System.Threading;
using VirtualInfrastructure;
using VirtualInfrastructure.Soap;
using VirtualInfrastructure.Utils;

namespace VmomiSupport
{
   public enum ServiceEventType
   {
      LogOut,
      RequestAborting,
      RequestFailed,
      RequestRetrying,
      RequestCompleted,
      ConnectionLost
   }

   public class ServiceEventArgs : EventArgs
   {
      public ServiceEventArgs(Service service, ServiceEventType eventType)
      {
         Service = service;
         EventType = eventType;
      }

      public Service Service { get; private set; }

      public ServiceEventType EventType { get; private set; }
   }

   public class ConnectionInfo
   {
      public Uri Url { get; set; }
   }

   /// <summary>A service that carries the object it was made for (see ServiceManager.NewExtensionService).</summary>
   public interface ExtensionServiceAuxData
   {
      object AuxData { get; }
   }

   /// <summary>A connection to one server.</summary>
   public class Service
   {
      [ThreadStatic]
      private static bool _inEvent;

      private readonly SoapNameTable _names = new SoapNameTable();
      private NotifyHandler<ServiceEventArgs> _eventListeners;
      private ServiceInventory _inventory;
      private CatalogManager _catalog;

      protected Service(Uri url)
      {
         ConnectionInfo = new ConnectionInfo { Url = url };
         Log = new Logger(GetType().Name);
         VIDebug = new Diagnostics(Log);
         UserOptions = ServiceManager.UserOptions;
         SyncContext = ServiceManager.SyncContext ?? SynchronizationContext.Current ?? new SynchronizationContext();
         ManagedObjects = new ManagedObjectCollection(this);
         UpdatesManager = new UpdatesManager(this);
         Transport = new SoapTransport(this);
         Transport.Wrapper.ConnectionState = 3;
         _names.AddAssembly(typeof(Service).Assembly, null);
      }

      public event NotifyHandler<ServiceEventArgs> EventListeners
      {
         add { lock (this) { _eventListeners += value; } }
         remove { lock (this) { _eventListeners -= value; } }
      }

      public ConnectionInfo ConnectionInfo { get; private set; }

      /// <summary>The host client's command-line options.</summary>
      public CommandLine UserOptions { get; set; }

      public Logger Log { get; private set; }

      public Diagnostics VIDebug { get; private set; }

      /// <summary>The context return handlers and update handlers run on.</summary>
      public SynchronizationContext SyncContext { get; protected set; }

      public ManagedObjectCollection ManagedObjects { get; private set; }

      public UpdatesManager UpdatesManager { get; private set; }

      /// <summary>The server's inventory as this service sees it: the root folder and who is whose parent.</summary>
      public ServiceInventory Inventory { get { return _inventory ?? (_inventory = new ServiceInventory(this)); } }

      /// <summary>The server's localized messages by key.</summary>
      public CatalogManager CatalogManager { get { return _catalog ?? (_catalog = new CatalogManager()); } }

      public SoapTransport Transport { get; private set; }

      /// <summary>Converts values between their CLR and API (vmodl) spellings.</summary>
      public TypeDomainConverter TypeDomainConverter { get { return TypeDomainConverter.Instance; } }

      /// <summary>The wire names of the types and operations this service speaks.</summary>
      public SoapNameTable Names { get { return _names; } }

      /// <summary>The API version sent with each call.</summary>
      public virtual string VersionId { get { return null; } }

      /// <summary>The server's content (null for a service that has none).</summary>
      public virtual Vmomi.ServiceInstanceContent ServiceInstanceContent { get { return null; } }

      public virtual string ServerUuid
      {
         get
         {
            Vmomi.ServiceInstanceContent content = ServiceInstanceContent;
            return content != null && content.About != null ? content.About.InstanceUuid : null;
         }
      }

      internal void RaiseEvent(ServiceEventType type)
      {
         NotifyHandler<ServiceEventArgs> listeners;
         lock (this) { listeners = _eventListeners; }
         // A call made by a listener raises no event of its own.
         if (listeners == null || _inEvent)
         {
            return;
         }
         _inEvent = true;
         try
         {
            listeners(new ServiceEventArgs(this, type));
         }
         catch (Exception e)
         {
            Log.Trace(e, "service event listener");
         }
         finally
         {
            _inEvent = false;
         }
      }

      /// <summary>Tells the listeners the session ended.</summary>
      public void RaiseLogOut()
      {
         RaiseEvent(ServiceEventType.LogOut);
      }

      #region calls: every one goes through Dispatch

      internal object InvokeMethod(ManagedObject target, MethodName method, object[] args)
      {
         return Dispatch(target, Names.WireMethod(target.GetType(), method), null, args);
      }

      internal object InvokePropertyGet(ManagedObject target, PropertyPath path)
      {
         return Dispatch(target, null, path.ToPathString(), null);
      }

      internal MethodInvocation InvokeMethod(MethodInvocationReturnHandler h, ManagedObject target, MethodName method, object[] args)
      {
         MethodInvocation invocation = new MethodInvocation(target, method, args, h);
         string wire = Names.WireMethod(target.GetType(), method);
         RunAsync(invocation, () => Dispatch(target, wire, null, args));
         return invocation;
      }

      internal PropertyInvocation InvokePropertyGet(PropertyInvocationReturnHandler h, ManagedObject target, PropertyPath path)
      {
         PropertyGetInvocation invocation = new PropertyGetInvocation(target, path, h);
         RunAsync(invocation, () => Dispatch(target, null, path.ToPathString(), null));
         return invocation;
      }

      private void RunAsync(InvocationImpl invocation, Func<object> call)
      {
         ThreadPool.QueueUserWorkItem(delegate
         {
            object result = null;
            Exception error = null;
            try
            {
               result = call();
            }
            catch (Exception e)
            {
               error = e;
            }
            invocation.Complete(result, error);
            SyncContext.Post(delegate { invocation.Notify(); }, null);
         });
      }

      /// <summary>
      /// The one place a call leaves the client: to the server registered for this service's URL.
      /// A fault the server throws counts as a completed request; any other failure as a failed one.
      /// </summary>
      private object Dispatch(ManagedObject target, string wireMethod, string propertyPath, object[] args)
      {
         ServerCall call = new ServerCall
         {
            Service = this,
            Target = target,
            WireType = Names.WireType(target.GetType()) ?? target.GetType().Name,
            WireMethod = wireMethod,
            PropertyPath = propertyPath,
            Args = args ?? new object[0],
            VersionId = VersionId
         };
         object result;
         try
         {
            result = ServerEndpoints.Send(ConnectionInfo.Url, call);
         }
         catch (MethodFault)
         {
            RaiseEvent(ServiceEventType.RequestCompleted);
            throw;
         }
         catch (Exception)
         {
            RaiseEvent(ServiceEventType.RequestFailed);
            throw;
         }
         RaiseEvent(ServiceEventType.RequestCompleted);
         return result;
      }

      #endregion
   }

   public class TypeDomainConverter
   {
      internal static readonly TypeDomainConverter Instance = new TypeDomainConverter();

      /// <summary>An enum value as the API spells it: its name with a lower-case first letter ("Running" is "running").</summary>
      public string ToVmodlEnum(object value)
      {
         string name = Convert.ToString(value);
         return string.IsNullOrEmpty(name) ? name : char.ToLowerInvariant(name[0]) + name.Substring(1);
      }
   }

   /// <summary>The managed objects of one service: one instance per type and id.</summary>
   public class ManagedObjectCollection
   {
      private readonly Service _service;
      private readonly Dictionary<KeyValuePair<Type, string>, ManagedObject> _objects =
         new Dictionary<KeyValuePair<Type, string>, ManagedObject>();

      internal ManagedObjectCollection(Service service)
      {
         _service = service;
      }

      public T GetObject<T>(string id) where T : ManagedObject
      {
         return (T)GetObject(typeof(T), id);
      }

      public ManagedObject GetObject(Type type, string id)
      {
         KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(type, id);
         lock (_objects)
         {
            ManagedObject mo;
            if (!_objects.TryGetValue(key, out mo))
            {
               mo = ManagedObject.Construct(type);
               mo.Id = id;
               mo.Service = _service;
               _objects[key] = mo;
            }
            return mo;
         }
      }

      /// <summary>The object named by a uuid of ManagedObject.ToGuid (its type part is a wire type name).</summary>
      public ManagedObject this[string uuid]
      {
         get
         {
            string wireType, moId, serverUuid;
            ManagedObject.ParseGuid(uuid, out wireType, out moId, out serverUuid);
            Type type = _service.Names.ClrType(wireType);
            if (type == null)
            {
               throw new ArgumentException("Unknown managed object type " + wireType);
            }
            return GetObject(type, moId);
         }
      }

      public ManagedObject this[Type type, string id]
      {
         get { return GetObject(type, id); }
      }
   }
}
