/*
 * Tracks each server the host application lists, looks up an extension registered under a fixed
 * key on it, and connects to that extension's service in the background. Each connect works on a
 * clone of the server entry on the thread pool. The clone is posted back to the captured
 * synchronization context, where ConnectionCompleted merges it into the live entry and raises
 * change events. It then calls RetryPendingConnectsAndScheduleTimer, which queues retries that are
 * due and arms a one-shot timer for the next one. A StateCookie created by Init and dropped by
 * Shutdown marks one generation, and any work carrying an older cookie is discarded. Init must run
 * before subscribing to the events, because their accessors do nothing while no cookie exists.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using VirtualInfrastructure.Utils.Net;
using VmomiSupport;
using Vmomi;
using Vmomi.Fault;
using EvteTo.VIClient.Plugins2;
using Extension = Vmomi.Extension;
using torveTia.Timing;

namespace torveTia
{
   public class ServerConnectionManager
   {
      public static readonly ServerConnectionManager Instance = new ServerConnectionManager();

      /// <summary>
      /// Matched by service URL ignoring case; QueueConnect adds an entry only when no match
      /// exists.
      /// </summary>
      private readonly List<XhmServerInfo> _servers = new List<XhmServerInfo>();

      /// <summary>
      /// Indicates if an initial list of server was delivered
      /// </summary>
      public bool Initialized
      {
         // Becomes true when the first Add change of this generation is raised. It is false again
         // once Shutdown drops the cookie.
         get { return _cookie != null && _cookie.Initialized; }
      }

      public event ServiceChangeHandler ConnectedServerChanged
      {
         // Handlers added before Init or after Shutdown are silently dropped. They are stored on
         // the cookie, so a later Init starts with no subscribers.
         add 
         {
            if (_cookie != null)
               _cookie.ConnectedServerChanged += value;
         }
         remove
         {
            if (_cookie != null)
               _cookie.ConnectedServerChanged -= value;
         }
      }

      /// <summary>
      /// Fires once per generation, when the first service with the extension becomes available.
      /// </summary>
      public event SimpleDelegate InitializedListener
      {
         add 
         {
            if (_cookie != null)
               _cookie.InitializedListener += value;
         }
         remove
         {
            if (_cookie != null)
               _cookie.InitializedListener -= value;
         }
      }

      internal ISSLValidator SSLValidator
      {
         get { return _sslValidator; }
      }

      public SynchronizationContext SyncContext
      {
         get { return _syncCtx; }
      }

      /// <summary>
      /// XHM extension key
      /// </summary>
      const string XHYPER_EXTENSION_KEY = "com.evteto.xhm";

      SynchronizationContext _syncCtx;
      StateCookie _cookie; // will become null on plugin disable
      ISSLValidator _sslValidator;

      /// <summary>
      /// Must run on the thread whose SynchronizationContext is to receive connect results and
      /// timer ticks, since results are posted to the captured value. Every server already listed
      /// is queued immediately.
      /// </summary>
      public void Init(VIApp app, ISSLValidator validator)
      {
         _syncCtx = SynchronizationContext.Current;
         _cookie = new StateCookie(app);
         _cookie.AppHost.ServerAddRemoveEvent += _viApp_ServerAddRemoveEvent;
         _sslValidator = validator;
         foreach (var srv in app.ServerList)
            QueueConnect(srv);

         // The timer carries this generation's cookie, so ticks arriving after Shutdown can be
         // recognised and ignored.
         _tryConnectTimer = new SyncTimer<StateCookie>(_syncCtx, _cookie);
         _tryConnectTimer.Tick += TryConnectTimerTick;
      }

      private void RetryPendingConnectsAndScheduleTimer()
      {
         // Pass() notes the earliest future retry time it sees, and TimeToNext() turns that into
         // the delay before the next timer tick.
         var mark = TimingMark.Create();
         // Entries still connecting are skipped, so a rescan never starts a second connect for
         // them. A NextEvent at or before now queues a connect, and a null NextEvent (no retry
         // planned) is ignored.
         foreach (var srv in _servers)
         {
            if (srv.InConnect) continue;
            if (mark.Pass(srv.Timing.NextEvent))
            {
               QueueConnect(srv.Server);
            }
         }

         // When nothing is scheduled, TimeToNext is null and the timer is left untouched.
         // Otherwise the new due time replaces any earlier one.
         _tryConnectTimer.OneShot(mark.TimeToNext());
      }

      void TryConnectTimerTick(StateCookie state)
      {
         // Ticks from an earlier generation are dropped, as are ticks arriving after Shutdown set
         // the cookie to null.
         if (object.ReferenceEquals(state, _cookie))
            RetryPendingConnectsAndScheduleTimer();
      }

      /// <summary>
      /// Needs a prior Init, because it reads the cookie's host directly. Clearing _cookie makes
      /// in-flight work and pending completions see a generation mismatch, so they clean up their
      /// own clones instead of touching the emptied list. The Remove event uses a snapshot taken
      /// before the list is cleared.
      /// </summary>
      public void Shutdown()
      {
         _cookie.AppHost.ServerAddRemoveEvent -= _viApp_ServerAddRemoveEvent;

         _tryConnectTimer.Dispose();
         _tryConnectTimer = null;

         var cookie = _cookie;
         _cookie = null;

         var current = GetAllServices();
         var old = new List<XhmServerInfo>(_servers);
         _servers.Clear();

         cookie.RaiseServiceChangedEvent(ChangedService.ChangeType.Remove, current);
         // CleanUpService skips entries still connecting; their clone is cleaned when its
         // completion arrives with the stale cookie.
         foreach (var v in old)
            CleanUpService(v);
      }

      /// <summary>
      /// An existing entry is reused, so queueing a server that is already connecting restamps it,
      /// and the TimeStamp check later discards the earlier completion. The work item gets a
      /// shallow clone, so the background thread never writes the fields of the listed entry
      /// itself.
      /// </summary>
      private void QueueConnect(ServerInfo srv)
      {
         var info = FindServer(srv);
         if (null == info)
         {
            info = new XhmServerInfo(_cookie, srv);
            _servers.Add(info);
         }
         info.MarkInConnect();
         var cloned = info.Clone();
         ThreadPool.QueueUserWorkItem(AsyncConnectService, cloned);
      }

      /// <summary>
      /// Handles host add/remove notifications, and also the simulated ones sent by the logout
      /// handler. A removal raises one Remove event for all removed servers that had the extension,
      /// then disconnects them.
      /// </summary>
      void _viApp_ServerAddRemoveEvent(Object args)
      {
         if (null == _cookie)
            return;

         var evt = (ServerEventArgs)args;
         if (evt.Added)
         {
            foreach (var v in evt.ServerList)
               QueueConnect(v);
         }
         else
         {
            var serviceToRemove = new List<ServiceDetails>();
            var infoToRemove = new List<XhmServerInfo>();
            foreach (var v in evt.ServerList)
            {
               // Entries leave the list before cleanup, so a completion still in flight finds no
               // entry and cleans up its own clone.
               var info = FindServer(v);
               infoToRemove.Add(info);
               if (info.HasXHM)
                  serviceToRemove.Add(info.XhmService);
               _servers.Remove(info);
            }
            if (0 != serviceToRemove.Count)
               _cookie.RaiseServiceChangedEvent(ChangedService.ChangeType.Remove, serviceToRemove);
            foreach (var v in infoToRemove)
               CleanUpService(v);
         }
      }

      /// <summary>
      /// Runs on a thread-pool thread and works on the clone. The extension and port are looked up
      /// only when the clone has no service yet; a retry of an entry that already has one just
      /// reconnects. A lookup failure gives VCError, and a missing or unusable extension URL gives
      /// NoXhm. Connect throwing gives XhmInternalError. A service error left after Connect gives
      /// XhmTransientError for an invalid login and XhmError otherwise. No error gives Operational.
      /// </summary>
      void AsyncConnectService(Object state)
      {
         var srvInfo = (XhmServerInfo)state;
         // With a changed generation nothing is posted, so ConnectionCompleted never sees this
         // clone.
         if (!object.ReferenceEquals(_cookie, srvInfo.Cookie))
            return;

         if (null == srvInfo.XhmService)
         {
            Extension ext;
            int port;
            // A null VcService, where no connected service matched the URL, throws inside this
            // block and ends up as VCError.
            try
            {
               ext = srvInfo.VcService.ServiceInstanceContent.ExtensionManager.FindExtension(XHYPER_EXTENSION_KEY);
               port = srvInfo.VcService.InternalContent.ProxyService.GetHttpPort();
            }
            catch (Exception ex)
            {
               srvInfo.Error = ex;
               srvInfo.State = ServiceState.VCError;
               PostConnectResult(srvInfo);
               return;
            }
            // Only the extension's first server entry is used; a missing or empty list, or an
            // empty URL, means the extension is not usable here.
            if (null == ext || null == ext.Server || 0 == ext.Server.Count || string.IsNullOrEmpty(ext.Server[0].Url))
            {
               srvInfo.State = ServiceState.NoXhm;
               PostConnectResult(srvInfo);
               return;
            }

            try
            {
               srvInfo.XhmService = new ServiceDetailsImpl(ext.Server[0].Url, srvInfo.VcService, port);
            }
            catch (Exception ex)
            {
               // A registered URL that cannot be used counts as NoXhm too.
               srvInfo.Error = ex;
               srvInfo.State = ServiceState.NoXhm;
               PostConnectResult(srvInfo);
               return;
            }
         }

         var xhmSrv = srvInfo.XhmService;
         try
         {
            // When Connect throws, the error is also recorded on the shared service object, and
            // the ServiceError check below is skipped.
            xhmSrv.Connect();
         }
         catch (Exception ex)
         {
            xhmSrv.ServiceError = ex;
            srvInfo.Error = ex;
            srvInfo.State = ServiceState.XhmInternalError;
            PostConnectResult(srvInfo);
            return;
         }

         // Connect can return normally and still leave an error on the service, which separates
         // these states from XhmInternalError.
         if (null != xhmSrv.ServiceError)
         {
            srvInfo.Error = xhmSrv.ServiceError;
            if (IsLogInError(xhmSrv.ServiceError)) // yea faults might come with a state, but we dont care, no need to create a dependency on vmomisupport.fault
               srvInfo.State = ServiceState.XhmTransientError;
            else
               srvInfo.State = ServiceState.XhmError;
         }
         else
         {
            srvInfo.Error = null;
            srvInfo.State = ServiceState.Operational;
         }

         PostConnectResult(srvInfo);
      }

      /// <summary>
      /// Compares the fault message to a fixed fault name. Any other exception type, or a different
      /// message, counts as a non-login error.
      /// </summary>
      private static bool IsLogInError(Exception exception)
      {
         var se = exception as SystemError;
         return (null != se && se.Message == "vim.fault.InvalidLogin");
      }

      /// <summary>
      /// Completions always run on the captured context, which serialises them with the timer ticks
      /// posted there.
      /// </summary>
      void PostConnectResult(XhmServerInfo srvInfo)
      {
         SyncContext.Post(ConnectionCompleted, srvInfo);
      }

      /// <summary>
      /// Clears the in-connect flag first, because CleanUpService ignores entries still marked as
      /// connecting. A result is merged only when its cookie is current, the server is still
      /// listed, and no newer connect has restamped the entry. Otherwise the clone is disconnected.
      /// </summary>
      void ConnectionCompleted(Object state)
      {
         var srvInfo = (XhmServerInfo)state;
         srvInfo.UnmarkInConnect();
         if (!ReferenceEquals(srvInfo.Cookie, _cookie))
         {
            CleanUpService(srvInfo);
            return;
         }

         var cur = FindServer(srvInfo.Server);
         if (null == cur)
         {
            CleanUpService(srvInfo);
         }
         else if (cur.TimeStamp != srvInfo.TimeStamp) // startype: removeadd
         {
            // Differing stamps mean the server was removed and added again, or queued again, while
            // this connect ran.
            CleanUpService(srvInfo);
         }
         else
         {
            // Add is raised only on the transition into a state that has the extension. Later
            // results for an already known service just fire its status-change notification.
            // StateCookie consumes the first Add of a generation as the initialization signal.
            var oldHasXhm = cur.HasXHM;
            srvInfo.MergeThisTo(cur);
            if (cur.HasXHM && !oldHasXhm)
            {
               HookServiceEvent(cur);
               _cookie.RaiseServiceChangedEvent(ChangedService.ChangeType.Add, new[] { cur.XhmService });
            }
            else if (null != cur.XhmService)
               cur.XhmService.FireConnectionStatusChanged();
         }

         // Every completion rescans all entries, so a result that set a retry time arms the timer.
         RetryPendingConnectsAndScheduleTimer();
      }

      void HookServiceEvent(XhmServerInfo srv)
      {
         // The cast matches the one in CleanUpService, which detaches this same handler.
         var ext_Srv = (VmomiSupport.Service)srv.XhmService.ExtensionService;
         ext_Srv.EventListeners += ExtensionService_EventListeners;
      }

      /// <summary>
      /// Entries still connecting are left alone; the clone from their connect is cleaned instead.
      /// The logout handler is detached before the service is disconnected.
      /// </summary>
      void CleanUpService(XhmServerInfo srv)
      {
         if (srv.InConnect)
            return;
         if (null != srv.XhmService)
         {
            var ext_Srv = (VmomiSupport.Service)srv.XhmService.ExtensionService;
            ext_Srv.EventListeners -= ExtensionService_EventListeners;
         }
         srv.CleanUp();
      }

      /// <summary>
      /// When a listed service logs out, its server is removed and re-added through the normal
      /// handler. The removal disconnects it and raises Remove, and the add queues a fresh connect.
      /// If several entries share the service, the last match wins.
      /// </summary>
      void ExtensionService_EventListeners(ServiceEventArgs args)
      {
         if (ServiceEventType.LogOut == args.EventType)
         {
            ServerInfo connected = null;
            foreach (var s in _servers)
               if (null != s.XhmService && object.ReferenceEquals(s.XhmService.ExtensionService, args.Service))
                  connected = s.Server;

            if (null != connected)
            {
               // VIWEBL-399
               // When the app is logged out the webapp will be disconnected, but
               // the post processing won't be invoked soon enough (it will happen after 
               // all loose pointers are released, which might be troublesome. There
               // is no end to the problem, some background threads might be frozen within
               // an object, which will in turn hold reference to the service...). 
               // This is a simple solution - clean the current host entry. The idle process
               // will take care of restoring it as it's still in the app host.
               FakeServerEventArgs dummy = new FakeServerEventArgs();
               // One args object serves both calls, with Added flipped in between.
               dummy.Added = false;
               dummy.ServerList.Add(connected);
               _viApp_ServerAddRemoveEvent(dummy);

               dummy.Added = true;
               _viApp_ServerAddRemoveEvent(dummy);
            }
         }
      }

      /// <summary>
      /// True when any entry is in a state covered by RetryConnect.
      /// </summary>
      bool HaveServicesNeedingConnect()
      {
         foreach (var v in _servers)
         {
            if (v.RetryConnect)
               return true;
         }
         return false;
      }

      /// <summary>
      /// Linear search that returns the first entry whose URL matches, ignoring case.
      /// </summary>
      XhmServerInfo FindServer(ServerInfo srv)
      {
         foreach (var v in _servers)
         {
            if (String.Equals(v.Server.ServiceUrl, srv.ServiceUrl, StringComparison.OrdinalIgnoreCase))
               return v;
         }
         return null;
      }

      /// <summary>
      /// Builds a new list on each call, holding only entries whose state includes the extension.
      /// </summary>
      public List<ServiceDetails> GetAllServices()
      {
         var lst = new List<ServiceDetails>();
         foreach (var v in _servers)
         {
            if (v.HasXHM)
               lst.Add(v.XhmService);
         }
         return lst;
      }

      /// <summary>
      /// Initial is the state before any result arrives; HasXHM and RetryConnect below group the
      /// other states.
      /// </summary>
      enum ServiceState
      {
         Initial = 0,
         VCError,
         XhmTransientError,
         XhmInternalError,
         XhmError,
         NoXhm,
         Operational,
      }

      class XhmServerInfo
      {
         /// <summary>
         /// The generation that created the entry. Clones keep it, which is how stale results are
         /// detected.
         /// </summary>
         public readonly StateCookie Cookie;
         public readonly ServerInfo Server;

         /// <summary>
         /// Found once by URL at construction, and may be null.
         /// </summary>
         public readonly VcService VcService;
         public ServiceState State;
         public Exception Error; // id ServiceState==XhmError or null

         // have XHM extension when ServiceState==XhmError, XhmInternalError or Operational
         public ServiceDetailsImpl XhmService;
         /// <summary>
         /// Starts as None. MergeThisTo may replace it with a fresh schedule and advances it after
         /// every result.
         /// </summary>
         public IAbsTiming Timing; // stop connect when possible
         public bool InConnect;

         /// <summary>
         /// UTC ticks of the latest MarkInConnect; a completion whose clone carries an older stamp
         /// is discarded.
         /// </summary>
         public long TimeStamp;

         public XhmServerInfo(StateCookie cookie, ServerInfo server)
         {
            Cookie = cookie;
            Server = server;
            State = ServiceState.Initial;
            VcService = FindVcServiceByUrl(server.ServiceUrl);
            Timing = Timings.None;
         }

         private static VcService FindVcServiceByUrl(String vcUrl)
         {
            foreach (VcService svc in VimServiceManager.AllServices)
               if (String.Equals(vcUrl, svc.ConnectionInfo.Url.ToString(), StringComparison.OrdinalIgnoreCase))
                  return svc;
            return null;
         }

         public void MarkInConnect()
         {
            TimeStamp = DateTime.UtcNow.Ticks;
            InConnect = true;
         }

         public void UnmarkInConnect()
         {
            InConnect = false;
         }

         public bool HasXHM
         {
            get
            {
               return ServiceState.XhmError == State || ServiceState.XhmInternalError == State ||
                      ServiceState.Operational == State;
            }
         }

         /// <summary>
         /// NoXhm and XhmInternalError are excluded, matching MergeThisTo, which gives them no
         /// retry schedule.
         /// </summary>
         public bool RetryConnect
         {
            get
            {
               return ServiceState.VCError == State || ServiceState.XhmTransientError == State ||
                      ServiceState.XhmError == State;
            }
         }

         /// <summary>
         /// MemberwiseClone copies fields only, so the clone shares XhmService, VcService and
         /// Timing with the original. The background code may replace XhmService on the clone but
         /// never touches Timing.
         /// </summary>
         public XhmServerInfo Clone()
         {
            return (XhmServerInfo)this.MemberwiseClone();
         }

         /// <summary>
         /// Runs on the live entry, with the completed clone as this. VCError always starts a new
         /// schedule, so its first delay is (20000 + 1000) ms times a random 0.5 to 1.5, which is
         /// 10.5 to 31.5 s. XhmError and XhmTransientError start a new schedule only when the state
         /// changes, so repeated identical errors keep advancing the same backoff. Initial keeps
         /// the current schedule.
         /// </summary>
         public void MergeThisTo(XhmServerInfo target)
         {
            switch (this.State)
            {
               case ServiceState.Initial:
                  break;
               case ServiceState.XhmInternalError:
               case ServiceState.NoXhm:
               case ServiceState.Operational:
                  target.Timing = Timings.None;
                  break;
               case ServiceState.VCError:
                  target.Timing = Timings.RetryConnect;
                  break;
               case ServiceState.XhmError:
                  if (this.State != target.State)
                     target.Timing = Timings.RetryConnect;
                  break;
               case ServiceState.XhmTransientError:
                  if (this.State != target.State)
                     target.Timing = Timings.TransientError;
                  break;
            }
            target.Timing.Advance();
            target.State = State;
            target.Error = Error;
            target.XhmService = XhmService;
            // Copies the cleared in-connect flag, so the live entry becomes eligible again for
            // rescans and cleanup.
            target.InConnect = InConnect;
         }

         public void CleanUp()
         {
            if (null != XhmService)
            {
               XhmService.Disconnect();
            }
         }
      }

      /// <summary>
      /// Holds one generation of the manager: the host application, the initialized flag and the
      /// subscribers. Replacing it in Init, or nulling it in Shutdown, drops the old subscribers
      /// along with it.
      /// </summary>
      class StateCookie
      {
         public readonly VIApp AppHost;

         public StateCookie(VIApp appHost)
         {
            AppHost = appHost;
         }

         bool _initialied;
         public bool Initialized
         {
            get { return _initialied; }
         }

         private event ServiceChangeHandler cb;

         public event ServiceChangeHandler ConnectedServerChanged
         {
            // Synchronized accessors lock this cookie instance, so subscriptions from different
            // threads do not race.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { cb += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { cb -= value; }
         }

         private event SimpleDelegate init;

         public event SimpleDelegate InitializedListener
         {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { init += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { init -= value; }
         }

         /// <summary>
         /// Before initialization, Remove is ignored, and the first Add only sets the flag and
         /// calls the InitializedListener handlers without delivering the services. After that,
         /// each service becomes one ChangedService entry. The cast requires every item to be a
         /// ServiceDetailsImpl, and an empty sequence invokes nothing.
         /// </summary>
         public void RaiseServiceChangedEvent(ChangedService.ChangeType changeType, IEnumerable<ServiceDetails> services)
         {
            if (changeType == ChangedService.ChangeType.Remove && !Initialized)
               return;

            if (!Initialized)
            {
               _initialied = true;
               // Handlers are copied to a local before the null check, so a concurrent unsubscribe
               // cannot clear them between the check and the call.
               SimpleDelegate cbl = init;
               if (null != cbl)
                  cbl();
               return;
            }

            ServiceChangeHandler cbc = cb;
            if (null != cbc)
            {
               var list = new List<ChangedService>();
               foreach (var v in services)
               {
                  var cs = new ChangedService();
                  cs.Entity = (ServiceDetailsImpl)v;
                  cs.Type = changeType;
                  list.Add(cs);
               }
               if (0 != list.Count)
                  cbc(list);
            }
         }
      }

      /// <summary>
      /// Explicit interface members are backed by public fields, so the logout handler can reuse
      /// one instance and flip Added.
      /// </summary>
      class FakeServerEventArgs : ServerEventArgs
      {
         public bool Added;

         bool ServerEventArgs.Added
         {
            get { return Added; }
         }
         public List<ServerInfo> ServerList = new List<ServerInfo>();
         List<ServerInfo> ServerEventArgs.ServerList
         {
            get { return ServerList; }
         }

      }

      /// <summary>
      /// Created in Init, then disposed and nulled in Shutdown.
      /// </summary>
      private SyncTimer<StateCookie> _tryConnectTimer;
   }
}
