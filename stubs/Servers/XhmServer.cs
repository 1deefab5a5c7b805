// Stand-in for the extension's management server (the Xhm/Dorsalix service that commands the Hyper-V hosts): its
// service content for the API versions it speaks, login with a session of the host client's server, the hosts and
// virtual machines of its inventory and the operations on them (each changes the model and returns a task that the
// host client's server gets too, with an event filed under the entity's node path), roles, privileges, permissions
// and effective roles, the directory of its users and groups, and the conversion manager (a converted machine
// appears in the host client's inventory, on the datastore the job names). Hosts may have a certificate that a client
// must accept before it connects to them, and network systems. A host may accept one account only: adding or
// connecting it and preparing one of its VMs for conversion refuse others. Calls arrive through
// VmomiSupport.ServerEndpoints at its URL; a plain HTTP listener at the same URL answers the client's pings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using VirtualInfrastructure;
using VmomiSupport;
using Vmomi.Fault;
using Dorsalix;
using Role = Vmomi.AuthorizationManager.Role;
using PowerState = Vmomi.VirtualMachine.PowerState;
using ConnectionState = Vmomi.HostSystem.ConnectionState;

namespace ManagementServersStub
{
   public partial class XhmServer : ModelServer
   {
      private class Permission
      {
         public string Entity, Principal;
         public int RoleId;
         public bool Group, Propagate;
      }

      private static readonly string[] Anonymous = { "XhmRetrieveServiceContent", "XhmLoginByVCSession" };

      private readonly VcServer _vc;
      private readonly HttpListener _http = new HttpListener();
      private readonly MObj _si, _root, _hosts, _vms, _authorization, _sessionManager, _users, _collector, _conversion;
      private readonly List<Role> _roles = new List<Role>();
      private readonly List<Permission> _permissions = new List<Permission>();
      private readonly List<Vmomi.UserSearchResult> _principals = new List<Vmomi.UserSearchResult>();
      private readonly HashSet<string> _prepared = new HashSet<string>();
      private readonly Dictionary<string, X509Certificate2> _certificates = new Dictionary<string, X509Certificate2>();
      /// <summary>The user and password a host accepts, and those the server keeps for it (last added or connected with).</summary>
      private readonly Dictionary<string, string[]> _accounts = new Dictionary<string, string[]>(), _kept = new Dictionary<string, string[]>();

      /// <summary>The API versions the server takes ("1.1", "1.0").</summary>
      public readonly List<string> Versions;

      /// <summary>
      /// Made from the data file's xhm element (address, port, path, versions, about.*; role, permission, user,
      /// conversionManager, host and networkSystem elements); checks logins with the host client's server vc.
      /// </summary>
      public XhmServer(XElement config, VcServer vc)
      {
         _vc = vc;
         Versions = ((string)config.Attribute("versions") ?? "1.1 1.0").Split(' ').ToList();
         _si = Add(typeof(ServiceInstance), "XhmServiceInstance", null, null);
         _si.Props["about"] = Item(typeof(Vmomi.AboutInfo), new XElement("about", config.Attributes()
            .Where(a => a.Name.LocalName.StartsWith("about.", StringComparison.Ordinal))
            .Select(a => new XAttribute(a.Name.LocalName.Substring(6), a.Value))));
         _root = Add(typeof(Folder), "xhm-folder-root", null, null);
         _hosts = Add(typeof(Folder), "xhm-folder-hosts", _root, _root);
         _vms = Add(typeof(Folder), "xhm-folder-vms", _root, _root);
         Name(_root, "Hyper-V");
         Name(_hosts, "Hosts");
         Name(_vms, "Virtual Machines");
         _authorization = Add(typeof(Vmomi.AuthorizationManager), "xhm-authorization-manager", null, null);
         _sessionManager = Add(typeof(SessionManager), "xhm-session-manager", null, null);
         _users = Add(typeof(Vmomi.UserDirectory), "xhm-user-directory", null, null);
         _collector = Add(typeof(Vmomi.Core.PropertyCollector), "xhm-property-collector", null, null);
         _conversion = Add(typeof(Dorsalix.Converter.ConversionManager), "xhm-conversion-manager", null, null);
         foreach (XElement e in config.Elements())
         {
            switch (e.Name.LocalName)
            {
               case "role":
                  _roles.Add((Role)Item(typeof(Role), e));
                  break;
               case "permission":
                  _permissions.Add(new Permission
                  {
                     Entity = (string)e.Attribute("entity"), Principal = (string)e.Attribute("principal"),
                     RoleId = (int)e.Attribute("roleId"), Group = (bool?)e.Attribute("group") ?? false,
                     Propagate = (bool?)e.Attribute("propagate") ?? true
                  });
                  break;
               case "user":
                  _principals.Add((Vmomi.UserSearchResult)Item(typeof(Vmomi.UserSearchResult), e));
                  break;
               case "conversionManager":
                  Load(_conversion, e);
                  break;
               case "host":
                  LoadChild(_root, e);
                  break;
               case "networkSystem":
                  Load(Add(typeof(Vmomi.Host.NetworkSystem), (string)e.Attribute("id"), null, null), e);
                  break;
            }
         }
         foreach (MObj o in Objects.Where(o => o.Is<Folder>() || o.Is<HostSystem>() || o.Is<VirtualMachine>()).ToList())
         {
            if (o.Is<VirtualMachine>())
            {
               ChangeDevices(o, null);
            }
            Touch(o);
         }
         RegisterOps();

         string host = (string)config.Attribute("address") ?? IPAddress.Loopback.ToString();
         int port = (int?)config.Attribute("port") ?? 0;
         if (port == 0)
         {
            var probe = new System.Net.Sockets.TcpListener(IPAddress.Parse(host), 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
         }
         _http.Prefixes.Add("http://" + host + ":" + port + "/");
         _http.Start();
         new Thread(ServePings) { IsBackground = true, Name = "XhmServer HTTP" }.Start();
         Listen(new Uri("http://" + host + ":" + port + ((string)config.Attribute("path") ?? "/xhm")));
      }

      /// <summary>Answers every HTTP request at the server's address (the client's reachability ping).</summary>
      private void ServePings()
      {
         try
         {
            while (true)
            {
               HttpListenerContext ctx = _http.GetContext();
               byte[] body = Encoding.UTF8.GetBytes("xhm");
               ctx.Response.ContentLength64 = body.Length;
               ctx.Response.OutputStream.Write(body, 0, body.Length);
               ctx.Response.Close();
            }
         }
         catch (Exception)
         {
            // the listener was closed
         }
      }

      public override void Dispose()
      {
         base.Dispose();
         _http.Close();
      }

      protected override void Check(ServerCall call)
      {
         if (!Versions.Contains(call.VersionId))
         {
            throw new MethodFault("Unsupported version URI \"urn:xhm/" + call.VersionId + "\"");
         }
         bool anonymous = call.WireMethod == null ? call.PropertyPath == "content" : Anonymous.Contains(call.WireMethod);
         if (!anonymous && SessionOf(call).User == null)
         {
            throw new NotAuthenticated("The session is not authenticated.");
         }
      }

      #region model

      protected override void LoadAttribute(MObj o, string path, string value)
      {
         switch (path)
         {
            case "managed":
            case "user":
            case "password":
               break;
            case "certificate":
               _certificates[o.Id] = new X509Certificate2(Convert.FromBase64String(value));
               Set(o, "summary.config.sslThumbprint", _certificates[o.Id].Thumbprint);
               break;
            case "name":
               Name(o, value);
               break;
            case "powerState":
               Power(o, (PowerState)Parse(value, typeof(PowerState)));
               break;
            case "connectionState":
               Connection(o, (ConnectionState)Parse(value, typeof(ConnectionState)));
               break;
            default:
               base.LoadAttribute(o, path, value);
               break;
         }
      }

      /// <summary>A host element (under the root), a vm element (under a host), else an array item.</summary>
      protected override void LoadChild(MObj o, XElement e)
      {
         if (e.Name == "host" || e.Name == "vm")
         {
            bool host = e.Name == "host";
            bool managed = host ? (bool?)e.Attribute("managed") ?? true : o.Folder != null;
            MObj folder = managed ? (host ? _hosts : _vms) : null;
            MObj added = Add(host ? typeof(HostSystem) : typeof(VirtualMachine), (string)e.Attribute("id"), host ? folder : o, folder);
            Load(added, e);
            if (host && e.Attribute("password") != null)
            {
               _accounts[added.Id] = new[] { (string)e.Attribute("user"), (string)e.Attribute("password") };
            }
         }
         else
         {
            base.LoadChild(o, e);
         }
      }

      protected override object Top(MObj o, string name, ServerCall call)
      {
         if (o == _si && name == "content")
         {
            return Content(call);
         }
         if (o == _authorization && name == "roleList")
         {
            return new Vmomi.AuthorizationManager.RoleArray(_roles.ToArray());
         }
         if (o == _authorization && name == "privilegeList")
         {
            return new Vmomi.AuthorizationManager.PrivilegeArray(_roles.SelectMany(r => r.Privilege.Cast<string>()).Distinct().Select(id =>
            {
               Vmomi.AuthorizationManager.Privilege p = Vmomi.AuthorizationManager.Privilege.NewInstance();
               p.PrivId = id;
               p.PrivGroupName = id.Substring(0, Math.Max(0, id.LastIndexOf('.')));
               return p;
            }).ToArray());
         }
         if (name == "vm" && o.Is<HostSystem>())
         {
            return RefArray<VirtualMachineArray>(Children(o));
         }
         if ((name == "configOption" || name == "configTarget") && (o.Is<HostSystem>() || o.Is<VirtualMachine>()))
         {
            MObj host = o.Is<HostSystem>() ? o : o.Parent;
            return name == "configOption" ? (object)ConfigOption(host) : ConfigTarget(host);
         }
         if (name == "effectiveRole" && o.Is<Vmomi.ManagedEntity>())
         {
            return EffectiveRole(o, SessionOf(call).User);
         }
         if (name == "permission" && o.Is<Vmomi.ManagedEntity>())
         {
            return EntityPermissions(o, false);
         }
         return base.Top(o, name, call);
      }

      private ServiceInstanceContent Content(ServerCall call)
      {
         ServiceInstanceContent content = ServiceInstanceContent.NewInstance();
         content.About = (Vmomi.AboutInfo)_si.Props["about"];
         content.RootFolder = (Folder)_root.Ref;
         content.AuthorizationManager = (Vmomi.AuthorizationManager)_authorization.Ref;
         content.SessionManager = (SessionManager)_sessionManager.Ref;
         content.UserDirectory = (Vmomi.UserDirectory)_users.Ref;
         content.PropertyCollector = (Vmomi.Core.PropertyCollector)_collector.Ref;
         content.Hosts = RefArray<HostSystemArray>(Objects.Where(o => o.Folder == _hosts));
         content.Vms = RefArray<VirtualMachineArray>(Objects.Where(o => o.Folder == _vms));
         if (new Version(call.VersionId) > new Version(1, 0))
         {
            content.ConversionManager = (Dorsalix.Converter.ConversionManager)_conversion.Ref;
         }
         return content;
      }

      /// <summary>
      /// The roles the user has on the entity: those of the nearest entity, itself or up its parents, where the
      /// user has permissions that apply (on the entity itself, or propagating); none when there is no such one.
      /// </summary>
      private IntArray EffectiveRole(MObj o, string user)
      {
         for (MObj e = o; e != null; e = e.Parent)
         {
            int[] roles = _permissions.Where(p => p.Entity == e.Id && !p.Group && p.Principal == user && (e == o || p.Propagate))
                                      .Select(p => p.RoleId).ToArray();
            if (roles.Length > 0)
            {
               return new IntArray(roles);
            }
         }
         return new IntArray();
      }

      /// <summary>Marks the object changed: a new change version (a VM's in its config).</summary>
      private static void Touch(MObj o)
      {
         o.Version++;
         Set(o, o.Is<VirtualMachine>() ? "config.changeVersion" : "changeVersion", o.Version.ToString());
      }

      private static void Name(MObj o, string name)
      {
         Set(o, "name", name);
         if (o.Is<VirtualMachine>())
         {
            Set(o, "config.name", name);
         }
         if (o.Is<VirtualMachine>() || o.Is<HostSystem>())
         {
            Set(o, "summary.config.name", name);
         }
      }

      private static void Power(MObj vm, PowerState state)
      {
         Set(vm, "runtime.powerState", state);
         Set(vm, "summary.runtime.powerState", state);
      }

      private static void Connection(MObj host, ConnectionState state)
      {
         Set(host, "runtime.connectionState", state);
         Set(host, "summary.runtime.connectionState", state);
      }

      private static PowerState PowerOf(MObj vm)
      {
         return ((Vmomi.Vm.RuntimeInfo)vm.Props["runtime"]).PowerState;
      }

      #endregion

      #region operations

      private void RegisterOps()
      {
         Ops["XhmRetrieveServiceContent"] = (c, t) => Content(c);
         Ops["XhmLoginByVCSession"] = (c, t) =>
         {
            if (!_vc.SessionIsActive((string)c.Args[1], (string)c.Args[0]))
            {
               throw new SystemError("vim.fault.InvalidLogin");
            }
            SessionOf(c).User = (string)c.Args[0];
            return null;
         };
         Ops["XhmLogout"] = (c, t) => SessionOf(c).User = null;
         Ops["Ping"] = (c, t) => DateTime.UtcNow.ToString("o");
         Ops["RemoveRole"] = (c, t) => RemoveRole((int)c.Args[0], (bool)c.Args[1]);
         Ops["RetrieveEntityPermissions"] = (c, t) => EntityPermissions(Arg(c, 0), (bool)c.Args[1]);
         Ops["SetEntityPermissions"] = (c, t) =>
         {
            MObj entity = Arg(c, 0);
            foreach (Vmomi.AuthorizationManager.Permission p in (Vmomi.AuthorizationManager.PermissionArray)c.Args[1])
            {
               _permissions.RemoveAll(q => q.Entity == entity.Id && q.Principal == p.Principal && q.Group == p.Group);
               _permissions.Add(new Permission { Entity = entity.Id, Principal = p.Principal, Group = p.Group, RoleId = p.RoleId, Propagate = p.Propagate });
            }
            return null;
         };
         Ops["RemoveEntityPermission"] = (c, t) =>
         {
            MObj entity = Arg(c, 0);
            _permissions.RemoveAll(q => q.Entity == entity.Id && q.Principal == (string)c.Args[1] && q.Group == (bool)c.Args[2]);
            return null;
         };
         // The directory has one domain: the domain and membership arguments are not looked at.
         Ops["RetrieveUserGroups"] = (c, t) =>
         {
            string search = (string)c.Args[1];
            bool exact = (bool)c.Args[4], users = (bool)c.Args[5], groups = (bool)c.Args[6];
            return new Vmomi.UserSearchResultArray(_principals.Where(p => (p.Group ? groups : users) &&
               (exact ? string.Equals(p.Principal, search, StringComparison.OrdinalIgnoreCase)
                      : p.Principal.IndexOf(search, StringComparison.OrdinalIgnoreCase) >= 0)).ToArray());
         };
         Ops["XhmQueryConnectionInfo"] = (c, t) =>
         {
            MObj host = FindHost((string)c.Args[0]);
            CheckCertificate(host, (string)c.Args[4]);
            CheckLogin(host, (string)c.Args[2], (string)c.Args[3]);
            Vmomi.Host.ConnectInfo info = Vmomi.Host.ConnectInfo.NewInstance();
            info.Host = (Vmomi.Host.Summary)host.Props["summary"];
            info.Vm = new Vmomi.Vm.SummaryArray(Children(host).Select(vm => (Vmomi.Vm.Summary)vm.Props["summary"]).ToArray());
            info.Network = new Vmomi.Host.ConnectInfo.NetworkInfoArray();
            foreach (Vmomi.Vm.NetworkInfo n in ConfigTarget(host).Network ?? new Vmomi.Vm.NetworkInfoArray())
            {
               Vmomi.Host.ConnectInfo.NetworkInfo ni = Vmomi.Host.ConnectInfo.NetworkInfo.NewInstance();
               ni.Summary = n.Network;
               info.Network.Append(ni);
            }
            info.Datastore = new Vmomi.Host.ConnectInfo.DatastoreInfoArray();
            foreach (Vmomi.Datastore.Summary ds in (ArrayObject)Stored(host, "datastoreSummary") ?? new Vmomi.Datastore.SummaryArray())
            {
               Vmomi.Host.ConnectInfo.DatastoreInfo di = Vmomi.Host.ConnectInfo.DatastoreInfo.NewInstance();
               di.Summary = ds;
               info.Datastore.Append(di);
            }
            return info;
         };
         Ops["XhmAddStandaloneHostDeprecated_Task"] = Ops["XhmAddStandaloneHost_Task"] = (c, t) => RunTask(c, t, () =>
         {
            Vmomi.Host.ConnectSpec spec = (Vmomi.Host.ConnectSpec)c.Args[0];
            MObj host = FindHost(spec.HostName);
            CheckCertificate(host, spec.SslThumbprint);
            if (host.Folder != null)
            {
               throw new MethodFault("The host " + host.Name + " is already managed");
            }
            CheckLogin(host, spec.UserName, spec.Password);
            _kept[host.Id] = new[] { spec.UserName, spec.Password };
            host.Parent = host.Folder = _hosts;
            foreach (MObj vm in Children(host))
            {
               vm.Folder = _vms;
               Touch(vm);
            }
            Connection(host, ConnectionState.connected);
            Touch(host);
            Touch(_hosts);
            Touch(_vms);
            return host.Ref;
         });
         Ops["XhmReconnectHost_Task"] = (c, t) => RunTask(c, t, () =>
         {
            // Without a spec the server connects with the account it kept for the host.
            Vmomi.Host.ConnectSpec spec = (Vmomi.Host.ConnectSpec)c.Args[0];
            string[] account;
            if (spec != null)
            {
               account = new[] { spec.UserName, spec.Password };
            }
            else if (!_kept.TryGetValue(t.Id, out account))
            {
               account = new string[2];
            }
            CheckLogin(t, account[0], account[1]);
            HostState(t, ConnectionState.connected, false);
            _kept[t.Id] = account;
            return null;
         });
         Ops["XhmDisconnectHost_Task"] = (c, t) => RunTask(c, t, () => HostState(t, ConnectionState.disconnected, false));
         Ops["XhmRebootHost_Task"] = (c, t) => RunTask(c, t, () => HostState(t, ConnectionState.connected, true));
         Ops["XhmShutdownHost_Task"] = (c, t) => RunTask(c, t, () => HostState(t, ConnectionState.notResponding, true));
         Ops["XhmCreateVm_Task"] = (c, t) => RunTask(c, t, () =>
         {
            Vmomi.Vm.ConfigSpec spec = (Vmomi.Vm.ConfigSpec)c.Args[0];
            MObj vm = Add(typeof(VirtualMachine), NewId("vm"), t, _vms);
            Name(vm, spec.Name ?? "New Virtual Machine");
            Power(vm, PowerState.poweredOff);
            Configure(vm, spec);
            Touch(t);
            Touch(_vms);
            return vm.Ref;
         });
         Ops["XhmReconfigVM_Task"] = (c, t) => RunTask(c, t, () =>
         {
            Vmomi.Vm.ConfigSpec spec = (Vmomi.Vm.ConfigSpec)c.Args[0];
            if (spec.ChangeVersion != null && spec.ChangeVersion != t.Version.ToString())
            {
               throw new MethodFault("The virtual machine was changed since its configuration was read");
            }
            if (spec.Name != null)
            {
               Name(t, spec.Name);
            }
            return Configure(t, spec);
         });
         Ops["XhmPowerOnVM_Task"] = PowerOp(PowerState.poweredOn, PowerState.poweredOff, PowerState.suspended);
         Ops["XhmPowerOffVM_Task"] = PowerOp(PowerState.poweredOff, PowerState.poweredOn, PowerState.suspended);
         Ops["XhmSuspendVM_Task"] = PowerOp(PowerState.suspended, PowerState.poweredOn);
         Ops["XhmResetVM_Task"] = PowerOp(PowerState.poweredOn, PowerState.poweredOn);
         Ops["XhmShutdownVM_Task"] = PowerOp(PowerState.poweredOff, PowerState.poweredOn);
         Ops["XhmUnregisterVM"] = (c, t) => RemoveEntity(t);
         Ops["Destroy_Task"] = (c, t) => RunTask(c, t, () => RemoveEntity(t));
         Ops["Rename_Task"] = (c, t) => RunTask(c, t, () =>
         {
            Name(t, (string)c.Args[0]);
            Touch(t);
            return null;
         });
         Ops["XhmPrepareForConversion"] = (c, t) =>
         {
            MObj vm = Arg(c, 0);
            CheckConvertible(vm);
            var live = ((Dorsalix.Converter.ComputerSpec)c.Args[1]).Location as Dorsalix.Converter.ComputerSpec.LiveComputerLocation;
            if (live != null)
            {
               CheckLogin(vm.Parent, live.Username, live.Password);
            }
            _prepared.Add(vm.Id);
            using (SHA1 sha = SHA1.Create())
            {
               byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(vm.Id + "/" + vm.Name));
               return string.Join(":", hash.Select(b => b.ToString("X2")));
            }
         };
         Ops["XhmConvertVM_Task"] = (c, t) =>
         {
            MObj vm = Arg(c, 0);
            return RunTask(c, vm, () =>
            {
               CheckConvertible(vm);
               if (!_prepared.Remove(vm.Id))
               {
                  throw new Dorsalix.Converter.Fault.ConverterError("The machine " + vm.Name + " was not prepared for conversion");
               }
               // The converted machine appears in the host client's inventory, where the job's target and storage params name.
               Dorsalix.Converter.ConversionParams conversion = ((Dorsalix.Converter.ConversionJobSpec)c.Args[1]).ConversionParams;
               Dorsalix.Converter.TargetVmSpec target = conversion == null || conversion.CloningParams == null ? null : conversion.CloningParams.Target;
               var location = target == null ? null : target.Location as Dorsalix.Converter.TargetVmSpec.ManagedVmLocation;
               if (location != null)
               {
                  _vc.AddVm(target.Name, location.VmFolder.Id, location.Host.Id, conversion.CloningParams.StorageParams.VmxDatastoreName);
               }
               if (((Dorsalix.Converter.ConversionJobSpec)c.Args[1]).ShutdownSource == true)
               {
                  Power(vm, PowerState.poweredOff);
                  Touch(vm);
               }
               return null;
            });
         };
         Ops["XhmCleanupAfterConversion"] = (c, t) => _prepared.Remove(Arg(c, 0).Id);
      }

      /// <summary>
      /// Runs an operation as a task for the session's user: its result or fault goes into the task's info, which
      /// the host client's server gets too, with the target's node path to file the task's event under.
      /// </summary>
      private ManagedObject RunTask(ServerCall call, MObj target, Func<object> work)
      {
         MObj task = Add(typeof(Vmomi.Task), NewId("task"), null, null);
         Vmomi.TaskInfo info = Vmomi.TaskInfo.NewInstance();
         info.Key = task.Id;
         info.Task = (Vmomi.Task)task.Ref;
         info.DescriptionId = "com.evteto.xhm." + call.WireMethod;
         info.Entity = target.Is<Vmomi.ManagedEntity>() ? (Vmomi.ManagedEntity)target.Ref : null;
         info.EntityName = target.Name;
         Vmomi.TaskReasonUser reason = Vmomi.TaskReasonUser.NewInstance();
         reason.UserName = SessionOf(call).User;
         info.Reason = reason;
         info.QueueTime = DateTime.Now;
         info.StartTime = info.QueueTime;
         string changeTag = ChangeTag(target);
         try
         {
            info.Result = work();
            info.State_ = Vmomi.TaskInfo.State.success;
         }
         catch (MethodFault fault)
         {
            info.Error = fault;
            info.State_ = Vmomi.TaskInfo.State.error;
         }
         info.Progress = 100;
         info.CompleteTime = DateTime.Now;
         task.Props["info"] = info;
         _vc.ReportTask(info, changeTag);
         return task.Ref;
      }

      /// <summary>
      /// The node path the plug-in files an entity's tasks and events under, a line each: "com.evteto.xhm" and the
      /// root (the host client's server address); for a host its id and name; for a VM its host's id, its id and name.
      /// </summary>
      private string ChangeTag(MObj o)
      {
         List<string> path = new List<string> { "com.evteto.xhm", _vc.Url.Host };
         if (o.Is<VirtualMachine>())
         {
            path.Add(o.Parent.Id);
         }
         if (o.Is<VirtualMachine>() || o.Is<HostSystem>())
         {
            path.Add(o.Id);
            path.Add(o.Name);
         }
         return string.Join("\n", path);
      }

      private Op PowerOp(PowerState to, params PowerState[] from)
      {
         return (c, t) => RunTask(c, t, () =>
         {
            if (!from.Contains(PowerOf(t)))
            {
               throw new MethodFault("The operation is not allowed in the current power state (" + PowerOf(t) + ")");
            }
            Power(t, to);
            Touch(t);
            return null;
         });
      }

      /// <summary>A host's new connection state; rebooting or shutting it down stops its virtual machines.</summary>
      private object HostState(MObj host, ConnectionState state, bool stopVms)
      {
         if (host.Folder == null)
         {
            throw new ManagedObjectNotFound("The host " + host.Name + " is not managed");
         }
         foreach (MObj vm in stopVms ? Children(host) : Enumerable.Empty<MObj>())
         {
            Power(vm, PowerState.poweredOff);
            Touch(vm);
         }
         Connection(host, state);
         Touch(host);
         return null;
      }

      private static object Configure(MObj vm, Vmomi.Vm.ConfigSpec spec)
      {
         ChangeDevices(vm, spec.DeviceChange);
         if (spec.NumCPUs != null)
         {
            Set(vm, "summary.config.numCpu", spec.NumCPUs.Value);
            Set(vm, "config.hardware.numCPU", spec.NumCPUs.Value);
         }
         if (spec.MemoryMB != null)
         {
            Set(vm, "summary.config.memorySizeMB", (int)spec.MemoryMB.Value);
            Set(vm, "config.hardware.memoryMB", (int)spec.MemoryMB.Value);
         }
         if (spec.GuestId != null)
         {
            Set(vm, "config.guestId", spec.GuestId);
         }
         if (spec.CpuAllocation != null)
         {
            Set(vm, "config.cpuAllocation", Copy(spec.CpuAllocation, mo => mo));
         }
         if (spec.Files != null)
         {
            Set(vm, "config.files", Copy(spec.Files, mo => mo));
         }
         Touch(vm);
         return null;
      }

      /// <summary>Takes a host (with its virtual machines) or a virtual machine out of the inventory.</summary>
      private object RemoveEntity(MObj o)
      {
         if (!o.Is<HostSystem>() && !o.Is<VirtualMachine>())
         {
            throw new MethodFault("The object " + o.Name + " cannot be removed");
         }
         if (o.Parent != null && o.Parent != _hosts)
         {
            Touch(o.Parent);
         }
         Touch(o.Is<HostSystem>() ? _hosts : _vms);
         if (o.Is<HostSystem>())
         {
            Touch(_vms);
         }
         Remove(o);
         return null;
      }

      /// <summary>The permissions set on the entity and, with inherited, the propagating ones of the entities above it.</summary>
      private Vmomi.AuthorizationManager.PermissionArray EntityPermissions(MObj o, bool inherited)
      {
         Vmomi.AuthorizationManager.PermissionArray result = new Vmomi.AuthorizationManager.PermissionArray();
         for (MObj e = o; e != null && (e == o || inherited); e = e.Parent)
         {
            foreach (Permission p in _permissions.Where(q => q.Entity == e.Id && (e == o || q.Propagate)))
            {
               Vmomi.AuthorizationManager.Permission perm = Vmomi.AuthorizationManager.Permission.NewInstance();
               perm.Entity = (Vmomi.ManagedEntity)e.Ref;
               perm.Principal = p.Principal;
               perm.Group = p.Group;
               perm.RoleId = p.RoleId;
               perm.Propagate = p.Propagate;
               result.Append(perm);
            }
         }
         return result;
      }

      /// <summary>
      /// Refuses to talk to a host with a certificate unless the client names it: by the certificate itself, as the
      /// SSLVerifyFault carries it (PEM), or by its thumbprint.
      /// </summary>
      private void CheckCertificate(MObj host, string thumbprint)
      {
         X509Certificate2 cert;
         if (!_certificates.TryGetValue(host.Id, out cert))
         {
            return;
         }
         string pem = "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(cert.RawData) + "\n-----END CERTIFICATE-----";
         if (thumbprint != pem && !string.Equals(thumbprint, cert.Thumbprint, StringComparison.OrdinalIgnoreCase))
         {
            throw new SSLVerifyFault("The certificate of " + host.Name + " is not trusted") { Thumbprint = pem };
         }
      }

      /// <summary>Refuses an account other than the one the host accepts, if it names one.</summary>
      private void CheckLogin(MObj host, string user, string password)
      {
         string[] account;
         if (_accounts.TryGetValue(host.Id, out account) &&
             !(string.Equals(user, account[0], StringComparison.OrdinalIgnoreCase) && password == account[1]))
         {
            throw new InvalidLogin("Incorrect user name or password for " + host.Name);
         }
      }

      private MObj FindHost(string name)
      {
         MObj host = Objects.FirstOrDefault(o => o.Is<HostSystem>() && string.Equals(o.Name, name, StringComparison.OrdinalIgnoreCase));
         if (host == null)
         {
            throw new MethodFault("Cannot contact the specified host (" + name + ")");
         }
         return host;
      }

      private object RemoveRole(int roleId, bool failIfUsed)
      {
         Role role = _roles.FirstOrDefault(r => r.RoleId == roleId);
         if (role == null || role.System)
         {
            throw new MethodFault(role == null ? "The role " + roleId + " does not exist" : "A system role cannot be removed");
         }
         if (failIfUsed && _permissions.Any(p => p.RoleId == roleId))
         {
            throw new MethodFault("The role " + role.Name + " is in use");
         }
         _permissions.RemoveAll(p => p.RoleId == roleId);
         _roles.Remove(role);
         return null;
      }

      private void CheckConvertible(MObj vm)
      {
         if (!(bool)(Get(_conversion, "converterConfigured", null) ?? false))
         {
            throw new Dorsalix.Converter.Fault.ConverterError("No converter is configured on the server");
         }
         if (!vm.Is<VirtualMachine>() || PowerOf(vm) != PowerState.poweredOn)
         {
            throw new Dorsalix.Converter.Fault.ConverterError("The machine " + vm.Name + " is not running");
         }
      }

      #endregion
   }
}
