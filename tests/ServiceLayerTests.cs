/*
 * Drives the service layer through a single-threaded synchronization context that behaves like the
 * host's UI thread. The constructor installs UiThread as ServiceManager.SyncContext. Connect
 * starts the test management servers from the default data file, which a test may edit first, logs
 * the host in, and initializes the ServerConnectionManager singleton on the UI thread. Tests read
 * service-layer state only through _ui.Get and wait with Until, which re-evaluates a condition on
 * that thread every 20 ms. Dispose shuts the manager down only if Connect reached it, stops the
 * servers, clears the context, and fails the test if any posted callback threw.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Xml.Linq;
using EvteTo.VIClient.Plugins2;
using ManagementServersStub;
using torveTia;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using VmomiSupport;
using Xunit;
using Meta = VmomiSupport.MetaTypes;
using PC = Vmomi.Core.PropertyCollector;
using PowerState = Vmomi.VirtualMachine.PowerState;

namespace Tests
{
   /// <summary>One thread that runs what is posted to it in order, as the host client's UI thread does.</summary>
   internal sealed class UiThread : SynchronizationContext, IDisposable
   {
      /// <summary>
      /// Unbounded queue of work for the single consumer thread, which runs the items strictly in
      /// the order they were added.
      /// </summary>
      private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();

      /// <summary>The first exception a posted callback threw (the host would show it and go on).</summary>
      public Exception Error;

      public UiThread()
      {
         new Thread(() =>
         {
            // Setting itself as the thread's context makes code that posts to
            // SynchronizationContext.Current from a callback land back on this queue.
            SetSynchronizationContext(this);
            foreach (Action a in _queue.GetConsumingEnumerable())
            {
               // A throwing callback does not end the loop, so later work still runs. Only the
               // first exception is kept, for Dispose to report.
               try { a(); } catch (Exception e) { Error = Error ?? e; }
            }
         }) { IsBackground = true, Name = "UI" }.Start();
      }

      /// <summary>
      /// Counts queued work not yet started. The node-removal test uses it to see that an update
      /// was queued while the thread was held.
      /// </summary>
      public int Pending { get { return _queue.Count; } }

      /// <summary>
      /// Only Post is overridden; the base Send still runs its callback directly on the caller's
      /// thread.
      /// </summary>
      public override void Post(SendOrPostCallback d, object state) { _queue.Add(() => d(state)); }

      /// <summary>
      /// Queues f, blocks the caller until it has run, and rethrows its exception on the caller's
      /// thread. Calling this from the UI thread itself would wait forever on its own queued item.
      /// </summary>
      public T Get<T>(Func<T> f)
      {
         T result = default(T);
         Exception error = null;
         using (ManualResetEventSlim done = new ManualResetEventSlim())
         {
            _queue.Add(() => { try { result = f(); } catch (Exception e) { error = e; } finally { done.Set(); } });
            done.Wait();
         }
         if (error != null) throw error;
         return result;
      }

      public void Run(Action a) { Get(() => { a(); return 0; }); }

      /// <summary>
      /// CompleteAdding lets the consumer finish what is queued and then leave its loop; any later
      /// Add throws InvalidOperationException.
      /// </summary>
      public void Dispose() { _queue.CompleteAdding(); }
   }

   /// <summary>The service layer (torveTia) against the two management-server stand-ins, driven as the plug-in (pellaZa) drives it.</summary>
   public class ServiceLayerTests : IDisposable
   {
      private readonly UiThread _ui = new UiThread();
      /// <summary>
      /// Instance is shared by the whole process, so each test must shut it down in Dispose before
      /// the next test initializes it again.
      /// </summary>
      private readonly ServerConnectionManager _manager = ServerConnectionManager.Instance;
      private ManagementServers _servers;
      /// <summary>
      /// _initialized is set by the manager's InitializedListener; _started records that Init ran,
      /// so that Dispose calls Shutdown only then.
      /// </summary>
      private bool _initialized, _started;

      public ServiceLayerTests()
      {
         // Must be set before any service-layer code runs, so that its callbacks are posted to
         // this UI thread.
         ServiceManager.SyncContext = _ui;
      }

      public void Dispose()
      {
         // Shutdown runs on the UI thread and before the servers are disposed.
         if (_started) _ui.Run(_manager.Shutdown);
         if (_servers != null) _servers.Dispose();
         ServiceManager.SyncContext = null;
         _ui.Dispose();
         // An exception from a posted callback is not seen by the test that caused it; this
         // assertion fails that test afterwards.
         Assert.Null(_ui.Error);
      }

      private static XElement Data() { return XElement.Load(ManagementServers.DefaultDataFile); }

      /// <summary>Starts the servers, logs the host in, then starts the service layer as torveTiaPlugin.Load does.</summary>
      private ServiceDetails Connect(XElement data = null, Action<VcService> beforeInit = null, bool announced = true, params ServerInfo[] others)
      {
         _servers = ManagementServers.Start(data ?? Data());
         VcService host = _servers.LogIn();
         if (beforeInit != null) beforeInit(host);
         VIApp app = new VIApp();
         app.AddServers(true, new ServerInfo(_servers.VcUrl));
         app.AddServers(true, others);
         _ui.Run(() =>
         {
            // Init and the listener registration run as one queued action, so nothing else on the
            // UI thread runs between them.
            _manager.Init(app, null);
            _manager.InitializedListener += () => _initialized = true;
         });
         _started = true;
         if (!announced) return null;
         Until(() => _initialized);
         // Single fails unless exactly one service was announced.
         return _ui.Get(() => _manager.GetAllServices().Single());
      }

      /// <summary>
      /// Polls the condition on the UI thread until it holds, failing with "timed out" after ms
      /// milliseconds (10 s by default).
      /// </summary>
      private void Until(Func<bool> condition, int ms = 10000)
      {
         DateTime end = DateTime.UtcNow.AddMilliseconds(ms);
         while (!_ui.Get(condition))
         {
            Assert.True(DateTime.UtcNow < end, "timed out");
            Thread.Sleep(20);
         }
      }

      private VirtualMachineNode Vm(ServiceDetails service, string name)
      {
         // Single throws if no machine, or more than one, has the name.
         return _ui.Get(() => service.Inventory.GetVMs().Single(v => v.Name == name));
      }

      private void Activate(ServiceDetails service)
      {
         // Active is set on the UI thread. The permission test shows that an active service takes
         // its data from update filters instead of asking the server each time.
         _ui.Run(() => service.Active = true);
      }

      [Fact]
      public void InitConnectsAndLogsInWithTheHostSessionThenInitializedListenerFires()
      {
         ServiceDetails service = Connect();

         Assert.Null(service.ServiceError);
         Assert.True(service.IsConnected);
         // The default data offers version 1.1, which brings Conversion; the version-1.0 test
         // below gets Baseline instead.
         Assert.Equal(XhmFeatures.Conversion, service.Features);
         Assert.Equal(_servers.Xhm.Url, service.ExtensionUrl);
         Assert.Contains("XhmSessionManager.XhmLoginByVCSession", _servers.Xhm.Calls());
      }

      [Fact]
      public void InventoryHasTheManagedHostsUnderTheRootAndTheirVmsUnderThem()
      {
         InventoryData inventory = Connect().Inventory;

         List<HostSystemNode> hosts = _ui.Get(() => inventory.Root.ChildNodes.Cast<HostSystemNode>().ToList());
         Assert.Equal(new[] { "hv-01.lab.test", "hv-02.lab.test" }, hosts.Select(h => h.Name));
         Assert.Equal("Hyper-V Management Extension", inventory.Root.ProductInfo.Name);
         HostSystemNode hv1 = hosts[0];
         Assert.Equal(Vmomi.HostSystem.ConnectionState.connected, hv1.ConnectionState);
         Assert.Equal(Dorsalix.HostSystem.TermServiceState.Running, hv1.TsState);
         Assert.Equal(2267, hv1.Summary.Hardware.CpuMhz);
         Assert.Equal(2, hv1.DatastoreSummary.Count);
         List<VirtualMachineNode> vms = _ui.Get(() => hv1.ChildNodes.Cast<VirtualMachineNode>().ToList());
         Assert.Equal(new[] { "web-01", "db-01" }, vms.Select(v => v.Name));
         Assert.Equal(PowerState.poweredOn, vms[0].PowerState);
         Assert.Equal("External", vms[0].Network[0].Name);
         Assert.Equal(8192, vms[1].VmSummary.Config.MemorySizeMB);
         // GetNode maps a managed object back to its node, whose parent is the host node it was
         // listed under.
         Assert.Same(hv1, inventory.GetNode(vms[1].ManagedObject).ParentNode);
      }

      [Fact]
      public void PowerOnChangesTheServerAndTheChangeReachesTheNodeListener()
      {
         ServiceDetails service = Connect();
         VirtualMachineNode db = Vm(service, "db-01");
         List<object> changes = new List<object>();
         Activate(service);
         // The listener gets batches of updates; every change value in every update is added to
         // changes.
         _ui.Run(() => db.SubscribePropertyListener(Meta.Dorsalix.VirtualMachine.PropertyPath.Runtime.PowerState,
            updates => changes.AddRange(updates.Cast<XhmObjectUpdate>().SelectMany(u => u.ChangeSet.Cast<PC.Change>()).Select(c => c.Val))));

         // The power-on is called from the test thread; its effect reaches the node only through
         // the update that follows.
         Vmomi.Task task = db.ManagedObject.PowerOn();

         Until(() => changes.Contains(PowerState.poweredOn));
         Assert.Equal(PowerState.poweredOn, db.PowerState);
         Assert.Equal(Vmomi.TaskInfo.State.success, task.GetInfo().State_);
         // The host client's server has the task under the same id (as Helper.FindVCTask looks it up).
         Vmomi.Task vcTask = ((Service)service.VCService).ManagedObjects.GetObject<Vmomi.Task>(task.Id);
         Assert.Equal(Vmomi.TaskInfo.State.success, vcTask.GetInfo().State_);
         // Powering on a running machine fails in its task and changes nothing.
         Assert.Equal(Vmomi.TaskInfo.State.error, db.ManagedObject.PowerOn().GetInfo().State_);
      }

      [Fact]
      public void RetrieverReadsOnceAndPollerKeepsReadingChangedValues()
      {
         ServiceDetails service = Connect();
         VirtualMachineNode web = Vm(service, "web-01");
         PropertyPath ip = Meta.Dorsalix.VirtualMachine.PropertyPath.Summary.Guest.IpAddress;
         // GetSync reads the property once and returns values keyed by property path.
         Assert.Equal("10.0.0.21", PropertyRetriever.GetSync(web.ManagedObject, ip)[ip]);

         PC.FilterSpec spec = PC.FilterSpec.NewInstance();
         PC.ObjectSpec os = PC.ObjectSpec.NewInstance();
         os.Obj = web.ManagedObject;
         spec.ObjectSet.Append(os);
         spec.PropSet.Append(PropertyCollectorOps.ToPropertySpec(Meta.Vmomi.ManagedEntity.PropertyPath.Name));
         List<object> names = new List<object>();
         // The callback records the first property value of the first object in each result. The
         // poller's first read reports web-01; after the rename, a later read reports web-02.
         PropertyPoller_PCImpl poller = new PropertyPoller_PCImpl(300, spec, r => names.Add(r[0].PropSet[0].Val), service, true);
         // Enabled is set on the UI thread, where the poller's callbacks also run.
         _ui.Run(() => poller.Enabled = true);
         Until(() => names.Contains("web-01"));
         web.ManagedObject.Rename("web-02");
         Until(() => names.Contains("web-02"));
         // Destroy stops the polling before the test ends and the servers are disposed.
         poller.Destroy();
      }

      [Fact]
      public void PermissionsGrantAndRefuseByTheRolesOfTheUserOnTheEntity()
      {
         XElement data = Data();
         XElement xhm = data.Element("xhm");
         // Administrator on the root only and on hv-01 below; read-only on test-01 (vm-3); nothing on hv-02.
         xhm.Elements("permission").First().SetAttributeValue("propagate", "false");
         xhm.Add(new XElement("permission", new XAttribute("entity", "host-1"), new XAttribute("principal", "Administrator"), new XAttribute("roleId", "-1")));
         ServiceDetails service = Connect(data);
         PermissionsService permissions = service.Permissions;
         Vmomi.ManagedEntity web = Vm(service, "web-01").ManagedObject, test = Vm(service, "test-01").ManagedObject;
         Vmomi.ManagedEntity hv2 = (Vmomi.ManagedEntity)_ui.Get(() => service.Inventory.GetParent(test));
         Func<bool[]> check = () => new[]
         {
            permissions.IsPrivilegeGrantedOnEntity(web, "VirtualMachine.Interact.PowerOn"),
            permissions.IsPrivilegeGrantedOnEntity(test, "System.View"),
            permissions.IsPrivilegeGrantedOnEntity(test, "VirtualMachine.Interact.PowerOn"),
            permissions.IsPrivilegeGrantedOnEntity(hv2, "System.View"),
         };
         // web-01 is under hv-01, where Administrator applies. test-01 is read-only, so it can be
         // viewed but not powered on. hv-02 has no permission, so System.View is refused.
         bool[] expected = { true, true, false, false };
         // Inactive: asked from the server each time.
         Assert.Equal(expected, _ui.Get(check));

         // Active: from the roles the update filters report (the handler runs once more when they are in).
         int calls = 0;
         _ui.Run(() =>
         {
            permissions.AddHandler(test, e => calls++);
            service.Active = true;
         });
         // Waiting for the second call makes sure the roles from the update filters have arrived
         // before the same checks run against them.
         Until(() => calls >= 2);
         Assert.Equal(expected, _ui.Get(check));
      }

      [Fact]
      public void PermissionsAreSetRetrievedWithInheritedOnesAndRemoved()
      {
         ServiceDetails service = Connect();
         Vmomi.AuthorizationManager authorization = service.ExtensionSC.AuthorizationManager;
         Vmomi.ManagedEntity web = Vm(service, "web-01").ManagedObject;
         // The principal "operator" with role 10 is set only on web-01.
         Vmomi.AuthorizationManager.Permission set = new Vmomi.AuthorizationManager.Permission { Principal = "operator", RoleId = 10 };

         authorization.SetEntityPermissions(web, new[] { set });

         // With false, only the entity's own permission comes back, and its Entity is the same
         // object that was passed in.
         Vmomi.AuthorizationManager.Permission own = authorization.RetrieveEntityPermissions(web, false).Cast<Vmomi.AuthorizationManager.Permission>().Single();
         Assert.Equal(new object[] { "operator", 10 }, new object[] { own.Principal, own.RoleId });
         Assert.Same(web, own.Entity);
         // With true, the inherited Administrator permission from the root follows the entity's
         // own one.
         Assert.Equal(new[] { "operator", "Administrator" },
            authorization.RetrieveEntityPermissions(web, true).Cast<Vmomi.AuthorizationManager.Permission>().Select(p => p.Principal));
         authorization.RemoveEntityPermission(web, "operator", false);
         // After removal the entity has no permissions of its own left.
         Assert.Equal(0, authorization.RetrieveEntityPermissions(web, false).Count);
      }

      [Fact]
      public void OperationsTaskAndEventReachTheHostClientsCollectorsFiledUnderTheVmsNode()
      {
         ServiceDetails service = Connect();
         VcService vc = service.VCService;
         Vmomi.TaskInfoArray tasks = null;
         Vmomi.Event.EventArray events = null;
         Vmomi.TaskFilterSpec taskFilter = new Vmomi.TaskFilterSpec { State = new Vmomi.TaskInfo.StateArray(), Entity = new Vmomi.TaskFilterSpec.ByEntity() };
         // Both collectors are scoped to the host client's root folder, so the machine's task and
         // event fall within their filters.
         taskFilter.Entity.Entity = vc.Inventory.RootFolder;
         Vmomi.Event.EventFilterSpec eventFilter = new Vmomi.Event.EventFilterSpec { Entity = new Vmomi.Event.EventFilterSpec.ByEntity() };
         eventFilter.Entity.Entity = vc.Inventory.RootFolder;
         WatchLatestPage(vc, vc.ServiceInstanceContent.TaskManager.CreateCollector(taskFilter, null),
                         Meta.Vmomi.TaskHistoryCollector.PropertyPath.LatestPage, page => tasks = (Vmomi.TaskInfoArray)page);
         WatchLatestPage(vc, vc.ServiceInstanceContent.EventManager.CreateCollector(eventFilter, null),
                         Meta.Vmomi.Event.EventHistoryCollector.PropertyPath.LatestPage, page => events = (Vmomi.Event.EventArray)page);

         Vmomi.Task task = Vm(service, "db-01").ManagedObject.PowerOn();

         // Each page is replaced whole by WatchLatestPage, so a count of 1 means the power-on
         // produced exactly one task and one event.
         Until(() => tasks != null && tasks.Count == 1 && events != null && events.Count == 1);
         Vmomi.TaskInfo info = tasks[0];
         Assert.Equal(task.Id, info.Key);
         Assert.Equal(Vmomi.TaskInfo.State.success, info.State_);
         Assert.StartsWith("com.evteto.xhm", info.DescriptionId);
         Vmomi.Event.Event e = events[0];
         // The event's chain id ties it to the task that produced it.
         Assert.Equal(info.EventChainId, e.ChainId);
         // The change tag joins, with newlines, the extension key, server address, host id,
         // machine id and machine name; these are the values the event is filed under.
         Assert.Equal("com.evteto.xhm\n127.0.0.1\nhost-1\nvm-2\ndb-01", e.ChangeTag);
         Assert.Equal("info", vc.EntityDescriptions.GetEventDescription(e).Category);
      }

      /// <summary>As the plug-in's task and event cache does: a latest page of 1000 and an update filter on it.</summary>
      private void WatchLatestPage(VcService vc, MethodInvocation created, PropertyPath latestPage, Action<object> onPage)
      {
         // Waits up to 10 s for the collector to be created and for its page size to be set to
         // 1000. An update filter on the given latest-page property then passes the first changed
         // value of every object update to onPage.
         Assert.True(created.Wait(10000));
         Vmomi.HistoryCollector collector = (Vmomi.HistoryCollector)created.ReturnValue;
         Assert.True(collector.SetLatestPageSize(1000, null).Wait(10000));
         PC.FilterSpec spec = PC.FilterSpec.NewInstance();
         PC.ObjectSpec os = PC.ObjectSpec.NewInstance();
         os.Obj = collector;
         spec.ObjectSet.Append(os);
         spec.PropSet = PropertyCollectorOps.ToPropSpecs(latestPage);
         vc.UpdatesManager.CreateFilter(spec, true, updates =>
         {
            foreach (PC.ObjectUpdate u in updates.Cast<PC.FilterUpdate>().SelectMany(f => f.ObjectSet.Cast<PC.ObjectUpdate>()))
            {
               onPage(u.ChangeSet[0].Val);
            }
         });
      }

      [Fact]
      public void ConversionManagerPreparesConvertsAndCleansUp()
      {
         ServiceDetails service = Connect();
         // The default data configures the converter when the service connects.
         Assert.True(service.VolatileData.ConverterConfigured);
         Dorsalix.Converter.ConversionManager converter = service.ExtensionSC.ConversionManager;
         Dorsalix.VirtualMachine web = Vm(service, "web-01").ManagedObject;
         Dorsalix.Converter.ComputerSpec source = (Dorsalix.Converter.ComputerSpec)DataObject.New(typeof(Dorsalix.Converter.ComputerSpec));
         Dorsalix.Converter.ConversionJobSpec job = Dorsalix.Converter.ConversionJobSpec.NewInstance();
         job.ShutdownSource = true;

         // Preparation returns twenty hex byte pairs joined by colons.
         Assert.Matches("^([0-9A-F]{2}:){19}[0-9A-F]{2}$", converter.PrepareForConversion(web, source));
         // Cleanup undoes the preparation, so the conversion that follows fails with
         // ConverterError in its task.
         converter.CleanupAfterConversion(web, source);
         Assert.IsType<Dorsalix.Converter.Fault.ConverterError>(converter.ConvertVm(web, job).GetInfo().Error);
         converter.PrepareForConversion(web, source);
         // After preparing again the conversion succeeds, and ShutdownSource leaves the source
         // machine powered off.
         Assert.Equal(Vmomi.TaskInfo.State.success, converter.ConvertVm(web, job).GetInfo().State_);
         Assert.Equal(PowerState.poweredOff, web.GetRuntime().PowerState);
      }

      [Fact]
      public void ServerWithoutTheExtensionIsNotAnnounced()
      {
         XElement data = Data();
         // Without the extension entry on the host client's server, the service layer finds no
         // extension to connect to.
         data.Element("vc").Element("extension").Remove();

         Connect(data, announced: false);

         // The sleep gives the manager time to act. The proxy port was asked for, yet the
         // extension server was never called and nothing was announced.
         Thread.Sleep(300);
         Assert.Contains("ProxyService.GetHttpPort", _servers.Vc.Calls());
         Assert.Empty(_ui.Get(() => _manager.GetAllServices()));
         Assert.False(_initialized);
         Assert.Empty(_servers.Xhm.Calls());
      }

      [Fact]
      public void RefusedLoginIsRetriedShortlyAndConnectsOnceTheSessionIsKnown()
      {
         VcService host = null;
         // A server the host client has no session for waits longer between retries; the refused login is still retried shortly.
         Connect(beforeInit: h => _servers.Vc.EndSession((host = h).CurrentSession.Key), announced: false, others: new ServerInfo("https://127.0.0.1:9/sdk"));
         // The refused login is seen at the extension server, and no service is announced yet.
         Until(() => _servers.Xhm.Calls().Contains("XhmSessionManager.XhmLoginByVCSession"));
         Assert.Empty(_ui.Get(() => _manager.GetAllServices()));

         // Logging the host's existing session in again lets the next retry succeed.
         _servers.Vc.LogIn(host, host.CurrentSession.UserName);

         Until(() => _initialized);
         Assert.True(_ui.Get(() => _manager.GetAllServices().Single()).IsConnected);
      }

      [Fact]
      public void ServerRefusingVersion11IsUsedAtVersion10()
      {
         XElement data = Data();
         // The extension server now accepts only version 1.0.
         data.Element("xhm").SetAttributeValue("versions", "1.0");

         ServiceDetails service = Connect(data);

         Assert.True(service.IsConnected);
         Assert.Equal(XhmFeatures.Baseline, service.Features);
         Assert.Null(service.ExtensionSC.ConversionManager);
         // The service content is retrieved twice: once at version 1.1, which is refused, and once
         // at 1.0.
         Assert.Equal(2, _servers.Xhm.Calls().Count(c => c == "XhmServiceInstance.XhmRetrieveServiceContent"));
      }

      [Fact]
      public void UnreachableExtensionServerIsAnnouncedWithItsError()
      {
         // The extension server is stopped after the host login, so the service is still
         // announced, carrying the connection error.
         ServiceDetails service = Connect(beforeInit: h => _servers.Xhm.Dispose());

         Assert.False(service.IsConnected);
         Assert.Equal(WebExceptionStatus.ConnectFailure, Assert.IsType<WebException>(service.ServiceError).Status);
      }

      [Fact]
      public void NodeWhoseObjectIsGoneWhenItRefreshesIsRemovedAndItsListenersTold()
      {
         ServiceDetails service = Connect();
         VirtualMachineNode test = Vm(service, "test-01");
         bool removed = false;
         _ui.Run(() => test.NodeRemovalListeners += n => removed = true);
         Activate(service);
         test.ManagedObject.Rename("test-02");
         // The first rename shows that changes reach the node once the service is active.
         Until(() => test.Name == "test-02");

         // The next change reaches the client, and the object is gone before the node's refresh asks for it.
         ManualResetEventSlim blocked = new ManualResetEventSlim(), gate = new ManualResetEventSlim();
         // Holds the UI thread, so the update from the next rename is queued behind this action
         // instead of running.
         _ui.Post(_ => { blocked.Set(); gate.Wait(); }, null);
         blocked.Wait();
         test.ManagedObject.Rename("test-03");
         DateTime end = DateTime.UtcNow.AddSeconds(10);
         while (_ui.Pending == 0 && DateTime.UtcNow < end) Thread.Sleep(20);
         _servers.Xhm.Forget("vm-3");
         gate.Set();

         Until(() => removed);
         // The removed node can no longer be found for its managed object.
         Assert.Null(_ui.Get(() => service.Inventory.GetNode(test.ManagedObject)));
      }
   }
}
