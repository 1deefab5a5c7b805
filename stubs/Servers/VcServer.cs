// Stand-in for the host client's own management server: its service content, the extensions registered with
// it (FindExtension), its HTTP proxy port, the sessions of the users logged in, and the tasks the extension's
// server reports to it (one per extension task, with the same id). Calls arrive through VmomiSupport.ServerEndpoints.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using VirtualInfrastructure;
using VmomiSupport;
using Vmomi;

namespace ManagementServersStub
{
   public class VcServer : ModelServer
   {
      private readonly MObj _si, _sessionManager, _extensionManager, _proxy, _taskManager, _eventManager, _collector, _root;
      private readonly AboutInfo _about;
      private readonly int _httpPort;
      private readonly Dictionary<string, string> _activeSessions = new Dictionary<string, string>();
      private readonly Dictionary<Service, UserSession> _bound = new Dictionary<Service, UserSession>();

      /// <summary>The extensions registered with the server (FindExtension looks them up by key).</summary>
      public readonly List<Extension> Extensions = new List<Extension>();

      /// <summary>The user the host logs in as, unless it names another.</summary>
      public readonly string DefaultUser;

      /// <summary>
      /// Made from the data file's vc element: url, user, proxyHttpPort, about.* (paths in the about info)
      /// and its extension elements (key, version, url).
      /// </summary>
      public VcServer(XElement config)
      {
         _si = Add(typeof(ServiceInstance), "ServiceInstance", null, null);
         _sessionManager = Add(typeof(SessionManager), "SessionManager", null, null);
         _extensionManager = Add(typeof(ExtensionManager), "ExtensionManager", null, null);
         _proxy = Add(typeof(ProxyService), "ProxyService", null, null);
         _taskManager = Add(typeof(TaskManager), "TaskManager", null, null);
         _eventManager = Add(typeof(EventManager), "EventManager", null, null);
         _collector = Add(typeof(Vmomi.Core.PropertyCollector), "propertyCollector", null, null);
         _root = Add(typeof(Folder), "group-d1", null, null);
         _about = (AboutInfo)Item(typeof(AboutInfo), new XElement("about", config.Attributes()
            .Where(a => a.Name.LocalName.StartsWith("about.", StringComparison.Ordinal))
            .Select(a => new XAttribute(a.Name.LocalName.Substring(6), a.Value))));
         _httpPort = (int?)config.Attribute("proxyHttpPort") ?? 80;
         DefaultUser = (string)config.Attribute("user");
         foreach (XElement e in config.Elements("extension"))
         {
            Extension ext = Extension.NewInstance();
            ext.Key = (string)e.Attribute("key");
            ext.Version = (string)e.Attribute("version");
            Extension.ServerInfo server = Extension.ServerInfo.NewInstance();
            server.Url = (string)e.Attribute("url");
            server.Type = "HTTP";
            ext.Server.Append(server);
            Extensions.Add(ext);
         }

         Ops["RetrieveServiceContent"] = (c, t) => Content();
         Ops["RetrieveInternalContent"] = (c, t) =>
         {
            InternalServiceInstanceContent ic = InternalServiceInstanceContent.NewInstance();
            ic.ProxyService = (ProxyService)_proxy.Ref;
            return ic;
         };
         Ops["FindExtension"] = (c, t) => Extensions.FirstOrDefault(x => x.Key == (string)c.Args[0]);
         Ops["GetHttpPort"] = (c, t) => _httpPort;
         Ops["SessionIsActive"] = (c, t) => SessionIsActive((string)c.Args[0], (string)c.Args[1]);
         Listen(new Uri((string)config.Attribute("url")));
      }

      private ServiceInstanceContent Content()
      {
         ServiceInstanceContent content = ServiceInstanceContent.NewInstance();
         content.About = _about;
         content.RootFolder = (Folder)_root.Ref;
         content.PropertyCollector = (Vmomi.Core.PropertyCollector)_collector.Ref;
         content.SessionManager = (SessionManager)_sessionManager.Ref;
         content.ExtensionManager = (ExtensionManager)_extensionManager.Ref;
         content.TaskManager = (TaskManager)_taskManager.Ref;
         content.EventManager = (EventManager)_eventManager.Ref;
         return content;
      }

      protected override object Top(MObj o, string name, ServerCall call)
      {
         UserSession session;
         if (o == _sessionManager && name == "currentSession")
         {
            return _bound.TryGetValue(call.Service, out session) ? session : null;
         }
         return base.Top(o, name, call);
      }

      /// <summary>Logs a client in as the user (the host's own login): a new session key, its current session.</summary>
      public UserSession LogIn(Service client, string user)
      {
         lock (Lock)
         {
            UserSession session = UserSession.NewInstance();
            session.Key = Guid.NewGuid().ToString();
            session.UserName = user;
            session.FullName = user;
            session.LoginTime = DateTime.UtcNow;
            _activeSessions[session.Key] = user;
            _bound[client] = session;
            return session;
         }
      }

      /// <summary>Ends a session on the server (as a timeout or an administrator would).</summary>
      public void EndSession(string key)
      {
         lock (Lock) { _activeSessions.Remove(key); }
      }

      public bool SessionIsActive(string key, string user)
      {
         lock (Lock)
         {
            string u;
            return key != null && _activeSessions.TryGetValue(key, out u) && u == user;
         }
      }

      /// <summary>Records a task of the extension's server under the same id.</summary>
      public void ReportTask(TaskInfo info)
      {
         lock (Lock)
         {
            MObj task = Find(info.Key) ?? Add(typeof(Task), info.Key, null, null);
            TaskInfo mine = (TaskInfo)Copy(info, mo => mo);
            mine.Entity = null;
            task.Props["info"] = mine;
            Monitor.PulseAll(Lock);
         }
      }
   }
}
