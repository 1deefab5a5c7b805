// Stand-in for the host client's own management server: its service content, the extensions registered with
// it (FindExtension), its HTTP proxy port and service endpoints, its inventory of datacenters, hosts and datastores
// (with the hosts' mounts of them and their storage systems), the sessions of the users logged in, the tasks the
// extension's server reports to it (one per extension task, with the same id) with an event for each, the history
// collectors over them, and the descriptions of tasks, events and privileges (the extension registered them). Calls
// arrive through VmomiSupport.ServerEndpoints.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using VmomiSupport;
using Vmomi;
using Vmomi.Event;
using Event = Vmomi.Event.Event;

namespace ManagementServersStub
{
   public class VcServer : ModelServer
   {
      /// <summary>What a history collector gathers, how many of the newest its latest page holds, and how many ReadNext has read.</summary>
      private class History
      {
         public DynamicData Filter;
         public int PageSize = 10, Read;
      }

      private readonly MObj _si, _sessionManager, _extensionManager, _proxy, _taskManager, _eventManager, _collector, _root,
                            _authorization, _directory;
      private readonly AboutInfo _about;
      private readonly int _httpPort;
      private readonly string _sslThumbprint;
      private readonly List<Event> _events = new List<Event>();
      private readonly Dictionary<MObj, History> _histories = new Dictionary<MObj, History>();
      private readonly Dictionary<string, string> _activeSessions = new Dictionary<string, string>();
      private readonly Dictionary<Service, UserSession> _bound = new Dictionary<Service, UserSession>();

      /// <summary>The extensions registered with the server (FindExtension looks them up by key).</summary>
      public readonly List<Extension> Extensions = new List<Extension>();

      /// <summary>The user the host logs in as, unless it names another.</summary>
      public readonly string DefaultUser;

      /// <summary>
      /// Made from the data file's vc element: url, user, proxyHttpPort, sslThumbprint, about.* (paths in the about
      /// info), its extension elements (key, version, url) and the descriptions: methodInfo (tasks), eventCategory,
      /// eventInfo, privilege and privilegeGroup elements; its inventory: datacenter elements.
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
         _root.Props["name"] = "Datacenters";
         _authorization = Add(typeof(AuthorizationManager), "AuthorizationManager", null, null);
         _directory = Add(typeof(ServiceDirectory), "ServiceDirectory", null, null);
         _about = (AboutInfo)Item(typeof(AboutInfo), new XElement("about", config.Attributes()
            .Where(a => a.Name.LocalName.StartsWith("about.", StringComparison.Ordinal))
            .Select(a => new XAttribute(a.Name.LocalName.Substring(6), a.Value))));
         _httpPort = (int?)config.Attribute("proxyHttpPort") ?? 80;
         DefaultUser = (string)config.Attribute("user");
         _sslThumbprint = (string)config.Attribute("sslThumbprint");
         TaskDescription tasks = TaskDescription.NewInstance();
         EventDescription events = (EventDescription)DataObject.New(typeof(EventDescription));
         AuthorizationDescription privileges = AuthorizationDescription.NewInstance();
         _taskManager.Props["description"] = tasks;
         _eventManager.Props["description"] = events;
         _authorization.Props["description"] = privileges;
         foreach (XElement e in config.Elements())
         {
            switch (e.Name.LocalName)
            {
               case "methodInfo":
                  tasks.MethodInfo.Append((ElementDescription)Item(typeof(ElementDescription), e));
                  break;
               case "eventCategory":
                  events.Category.Append((ElementDescription)Item(typeof(ElementDescription), e));
                  break;
               case "eventInfo":
                  events.EventInfo.Append((EventDescription.EventDetail)Item(typeof(EventDescription.EventDetail), e));
                  break;
               case "privilege":
                  privileges.Privilege.Append((ElementDescription)Item(typeof(ElementDescription), e));
                  break;
               case "privilegeGroup":
                  privileges.PrivilegeGroup.Append((ElementDescription)Item(typeof(ElementDescription), e));
                  break;
               case "datacenter":
                  LoadDatacenter(e);
                  break;
            }
         }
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
            ic.ServiceDirectory = (ServiceDirectory)_directory.Ref;
            return ic;
         };
         Ops["QueryServiceEndpointList"] = (c, t) =>
         {
            ServiceDirectory.ServiceEndpoint endpoint = ServiceDirectory.ServiceEndpoint.NewInstance();
            endpoint.Protocol = TypeOps.ServerGivenEnumName(Url.Scheme == Uri.UriSchemeHttps ? ServiceDirectory.ServiceProtocol.HTTPS
                                                                                              : ServiceDirectory.ServiceProtocol.HTTP);
            endpoint.SslThumbprint = _sslThumbprint;
            return new ServiceDirectory.ServiceEndpointArray(new[] { endpoint });
         };
         Ops["CreateCollectorForTasks"] = (c, t) => NewCollector(typeof(TaskHistoryCollector), c);
         Ops["CreateCollectorForEvents"] = (c, t) => NewCollector(typeof(EventHistoryCollector), c);
         Ops["SetCollectorPageSize"] = (c, t) =>
         {
            _histories[t].PageSize = (int)c.Args[0];
            return null;
         };
         Ops["ReadNextEvents"] = (c, t) =>
         {
            History history = _histories[t];
            Event[] next = Matching(history).Skip(history.Read).Take((int)c.Args[0]).Cast<Event>().ToArray();
            history.Read += next.Length;
            return new EventArray(next);
         };
         Ops["DestroyCollector"] = (c, t) =>
         {
            _histories.Remove(t);
            Remove(t);
            return null;
         };
         Ops["FindExtension"] = (c, t) => Extensions.FirstOrDefault(x => x.Key == (string)c.Args[0]);
         Ops["GetHttpPort"] = (c, t) => _httpPort;
         Ops["SessionIsActive"] = (c, t) => SessionIsActive((string)c.Args[0], (string)c.Args[1]);
         Listen(new Uri((string)config.Attribute("url")));
      }

      /// <summary>
      /// A datacenter under the root folder, with its VM folder and host folder; each host element a standalone
      /// host (in a compute resource of its own in the host folder) whose datastores are its datastore elements
      /// (attributes are paths in the datastore's summary: name, capacity..., or in its capability, "capability.*").
      /// The host mounts each at its url (else its name), accessible as its summary says, in the accessMode the
      /// element gives (else readWrite); its storage system lists the mounts with their volumes (the summary's
      /// type; a VMFS volume of the element's majorVersion).
      /// </summary>
      private void LoadDatacenter(XElement e)
      {
         MObj dc = Add(typeof(Datacenter), (string)e.Attribute("id"), _root, _root);
         MObj vmFolder = Add(typeof(Folder), null, dc, null), hostFolder = Add(typeof(Folder), null, dc, null);
         dc.Props["name"] = (string)e.Attribute("name");
         vmFolder.Props["name"] = "vm";
         hostFolder.Props["name"] = "host";
         dc.Props["vmFolder"] = vmFolder.Ref;
         dc.Props["hostFolder"] = hostFolder.Ref;
         foreach (XElement h in e.Elements("host"))
         {
            MObj cr = Add(typeof(ComputeResource), null, hostFolder, hostFolder);
            MObj host = Add(typeof(HostSystem), (string)h.Attribute("id"), cr, null);
            cr.Props["name"] = host.Props["name"] = (string)h.Attribute("name");
            cr.Props["host"] = RefArray<ManagedObjectArray>(new[] { host });
            MObj storage = Add(typeof(Vmomi.Host.StorageSystem), null, host, null);
            Vmomi.Host.ConfigManager managers = (Vmomi.Host.ConfigManager)DataObject.New(typeof(Vmomi.Host.ConfigManager));
            managers.StorageSystem = (Vmomi.Host.StorageSystem)storage.Ref;
            host.Props["configManager"] = managers;
            Vmomi.Host.FileSystemVolumeInfo volumes = Vmomi.Host.FileSystemVolumeInfo.NewInstance();
            volumes.MountInfo = new Vmomi.Host.FileSystemMountInfoArray();
            storage.Props["fileSystemVolumeInfo"] = volumes;
            host.Props["datastore"] = RefArray<ManagedObjectArray>(h.Elements("datastore").Select(d =>
            {
               MObj ds = Add(typeof(Datastore), (string)d.Attribute("id"), dc, null);
               string[] own = { "id", "accessMode", "majorVersion" };
               Datastore.Summary summary = (Datastore.Summary)Item(typeof(Datastore.Summary), new XElement(d.Name,
                  d.Attributes().Where(a => !own.Contains(a.Name.LocalName) && !a.Name.LocalName.StartsWith("capability.", StringComparison.Ordinal))));
               summary.Datastore = (Datastore)ds.Ref;
               ds.Props["summary"] = summary;
               ds.Props["capability"] = Item(typeof(Datastore.Capability), new XElement(d.Name, d.Attributes()
                  .Where(a => a.Name.LocalName.StartsWith("capability.", StringComparison.Ordinal))
                  .Select(a => new XAttribute(a.Name.LocalName.Substring(11), a.Value))));
               ds.Props["name"] = summary.Name;
               Vmomi.Host.FileSystemMountInfo mount = Vmomi.Host.FileSystemMountInfo.NewInstance();
               mount.MountInfo = Vmomi.Host.MountInfo.NewInstance();
               mount.MountInfo.Path = summary.Url ?? summary.Name;
               mount.MountInfo.AccessMode_ = (string)d.Attribute("accessMode") ?? "readWrite";
               mount.MountInfo.Accessible = summary.Accessible;
               mount.Volume = summary.Type == "VMFS" ? Vmomi.Host.VmfsVolume.NewInstance()
                                                     : (Vmomi.Host.FileSystemVolume)DataObject.New(typeof(Vmomi.Host.FileSystemVolume));
               mount.Volume.Type = summary.Type;
               if (mount.Volume is Vmomi.Host.VmfsVolume)
               {
                  ((Vmomi.Host.VmfsVolume)mount.Volume).MajorVersion = (int?)d.Attribute("majorVersion") ?? 0;
               }
               volumes.MountInfo.Append(mount);
               Datastore.HostMount hostMount = Datastore.HostMount.NewInstance();
               hostMount.Key = (HostSystem)host.Ref;
               hostMount.MountInfo = mount.MountInfo;
               ds.Props["host"] = new ArrayObject(new[] { hostMount });
               return ds;
            }).ToList());
         }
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
         content.AuthorizationManager = (AuthorizationManager)_authorization.Ref;
         return content;
      }

      protected override object Top(MObj o, string name, ServerCall call)
      {
         UserSession session;
         if (o == _sessionManager && name == "currentSession")
         {
            return _bound.TryGetValue(call.Service, out session) ? session : null;
         }
         History history;
         if (name == "latestPage" && _histories.TryGetValue(o, out history))
         {
            DynamicData[] page = Matching(history).Reverse().Take(history.PageSize).Reverse().ToArray();
            return o.Is<TaskHistoryCollector>() ? (object)new TaskInfoArray(page.Cast<TaskInfo>().ToArray())
                                                : new EventArray(page.Cast<Event>().ToArray());
         }
         return base.Top(o, name, call);
      }

      private ManagedObject NewCollector(Type type, ServerCall call)
      {
         MObj collector = Add(type, null, null, null);
         _histories[collector] = new History { Filter = (DynamicData)Copy(call.Args[0], mo => mo) };
         return collector.Ref;
      }

      /// <summary>
      /// The task infos or events, oldest first, that the collector's filter takes: those in its states or in its
      /// event chain. All of them are filed under the root folder (the extension's inventory is not this server's),
      /// so a filter on another entity takes none.
      /// </summary>
      private IEnumerable<DynamicData> Matching(History history)
      {
         TaskFilterSpec tasks = history.Filter as TaskFilterSpec;
         EventFilterSpec events = history.Filter as EventFilterSpec;
         ManagedEntity entity = tasks != null ? (tasks.Entity == null ? null : tasks.Entity.Entity)
                                              : (events.Entity == null ? null : events.Entity.Entity);
         if (entity != null && entity.Id != _root.Id)
         {
            return Enumerable.Empty<DynamicData>();
         }
         if (tasks != null)
         {
            return Objects.Where(o => o.Is<Task>()).Select(o => (TaskInfo)o.Props["info"])
                          .Where(i => tasks.State == null || tasks.State.Count == 0 || tasks.State.Contains(i.State_));
         }
         return _events.Where(e => events.EventChainId == null || e.ChainId == events.EventChainId);
      }

      /// <summary>
      /// Registers a virtual machine made on one of its hosts from elsewhere (a conversion's target), in a VM folder,
      /// on the host's datastore of that name.
      /// </summary>
      public void AddVm(string name, string folderId, string hostId, string datastore)
      {
         lock (Lock)
         {
            MObj folder = Find(folderId), host = Find(hostId);
            MObj ds = host == null ? null : ((ManagedObjectArray)host.Props["datastore"]).Cast<ManagedObject>().Select(d => Find(d.Id))
                                                .FirstOrDefault(d => d.Name == datastore);
            if (folder == null || ds == null)
            {
               throw new MethodFault("No folder " + folderId + ", or no datastore " + datastore + " on host " + hostId);
            }
            MObj vm = Add(typeof(VirtualMachine), null, folder, folder);
            vm.Props["name"] = name;
            Set(vm, "runtime.host", host.Ref);
            vm.Props["datastore"] = RefArray<ManagedObjectArray>(new[] { ds });
            Monitor.PulseAll(Lock);
         }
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

      /// <summary>
      /// Records a task of the extension's server under the same id, once it is done, and an event of its outcome
      /// filed under changeTag, in the task's event chain (which starts at the task's first event).
      /// </summary>
      public void ReportTask(TaskInfo info, string changeTag)
      {
         lock (Lock)
         {
            MObj task = Find(info.Key) ?? Add(typeof(Task), info.Key, null, null);
            TaskInfo mine = (TaskInfo)Copy(info, mo => mo);
            mine.Entity = null;
            object old;
            EventEx e = EventEx.NewInstance();
            e.Key = _events.Count + 1;
            e.ChainId = mine.EventChainId = task.Props.TryGetValue("info", out old) ? ((TaskInfo)old).EventChainId : e.Key;
            e.ChangeTag = changeTag;
            e.CreatedTime = mine.CompleteTime ?? DateTime.Now;
            e.UserName = mine.Reason is TaskReasonUser ? ((TaskReasonUser)mine.Reason).UserName : null;
            bool failed = mine.State_ == TaskInfo.State.error;
            e.EventTypeId = failed ? "com.evteto.xhm.TaskFailed" : "com.evteto.xhm.TaskCompleted";
            ElementDescription label = ((TaskDescription)_taskManager.Props["description"]).MethodInfo.Cast<ElementDescription>()
                                          .FirstOrDefault(d => d.Key == mine.DescriptionId);
            e.FullFormattedMessage = (label != null ? label.Label : mine.DescriptionId) +
                                     (failed ? " failed: " + mine.Error.Message : " completed");
            task.Props["info"] = mine;
            _events.Add(e);
            Monitor.PulseAll(Lock);
         }
      }
   }
}
