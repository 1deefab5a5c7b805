/*
 * Defines the toolbar and menu commands for the inventory tree's root, host and virtual machine
 * nodes, and the handlers those commands run. Each UiAction is built fluently from a label, an
 * optional icon and shortcut, a required privilege, handlers for a single node and for a list of
 * nodes, and Condition predicates that decide when the action is enabled. Most handlers first ask
 * the user to confirm through GiveWarning, then pass a server method's metadata to OpExecutor.
 * OpExecutor turns that metadata into an open delegate by reflection and runs it either on one
 * target, with a completion watcher and an error dialog, or across several targets as one MultiOp
 * batch. Wizard-driven handlers collect a spec in a dialog, dispose the dialog, and only then call
 * the server.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using VpxClientCommon;
using VpxClientCommon.Util;
using pellaZa.Common.Actions;
using torveTia;
using XhmMeta = VmomiSupport.MetaTypes.Dorsalix;
using VmomiMeta = VmomiSupport.MetaTypes.Vmomi;

namespace pellaZa.Common
{
    /// <summary>
    /// Static holder; nested Root, Host and VirtualMachine classes group the actions by node type,
    /// while Condition and OpExecutor are private helpers shared by all three.
    /// </summary>
    internal static class UiCommands
    {
        #region Condition check helpers

        /// <summary>
        /// Predicates handed to UiAction.Check; each takes a node and returns true when the action
        /// may be enabled for it.
        /// </summary>
        private static class Condition
        {
            /// <summary>
            /// Builds a predicate that returns the negation of check, so a new inverted predicate
            /// is not needed for each state.
            /// </summary>
            public static Predicate<T> Not<T>(Predicate<T> check)
                => val => !check(val);

            /// <summary>
            /// Assumes the VM's ParentNode is a HostSystemNode; the cast throws
            /// InvalidCastException for any other parent, and a null parent throws when
            /// ConnectionState is read.
            /// </summary>
            public static readonly Predicate<VirtualMachineNode> VMHostConnected
                = vm => ((HostSystemNode)vm.ParentNode).ConnectionState == Vmomi.HostSystem.ConnectionState.connected;

            /// <summary>
            /// True only for the connected state, so any other state of the host leaves actions
            /// guarded by this check disabled.
            /// </summary>
            public static readonly Predicate<HostSystemNode> HostConnected 
                = host => host.ConnectionState == Vmomi.HostSystem.ConnectionState.connected;

            /// <summary>
            /// Matches only the disconnected state, not simply "not connected", so other states
            /// enable neither Connect nor Disconnect.
            /// </summary>
            public static readonly Predicate<HostSystemNode> HostDisconnected 
                = host => host.ConnectionState == Vmomi.HostSystem.ConnectionState.disconnected;

            /// <summary>
            /// True for every power state except poweredOn, for example both poweredOff and
            /// suspended.
            /// </summary>
            public static readonly Predicate<VirtualMachineNode> VMIsNotOn 
                = vm => vm.PowerState != Vmomi.VirtualMachine.PowerState.poweredOn;

            /// <summary>
            /// Exact complement of VMIsNotOn, used to guard actions that need a running VM.
            /// </summary>
            public static readonly Predicate<VirtualMachineNode> VMIsOn 
                = vm => vm.PowerState == Vmomi.VirtualMachine.PowerState.poweredOn;
        }

        #endregion
        
        #region Operation execution helpers
        /// <summary>
        /// Turns server method metadata into callable delegates and runs them against one node or a
        /// batch of nodes, with the error handling and watcher wiring shared by all handlers.
        /// </summary>
        private static class OpExecutor
        {
            // Open instance method delegate types with their declaring class as the extra
            // first argument. For example, Vmomi.ManagedEntity.Destroy() gets a delegate
            // of type AsyncNoParamMethod<Vmomi.ManagedEntity> rather than a delegate of type
            // Func<Vmomi.Task>.
            private delegate VirtualInfrastructure.MethodInvocation AsyncNoParamMethod2<T>(T @this, VirtualInfrastructure.MethodInvocationReturnHandler mi);
            /// <summary>
            /// Same shape as AsyncNoParamMethod2 but with one extra argument between the instance
            /// and the return handler, for methods such as Reboot(bool).
            /// </summary>
            private delegate VirtualInfrastructure.MethodInvocation Async1ParamMethod2<T, P1>(T @this, P1 arg1, VirtualInfrastructure.MethodInvocationReturnHandler mi);

            // Delegate that wraps the different fixtures needed to invoke a method on the
            // ManagedObject held by T, including the call to new() to construct a watcher and
            // the exception handling that repors failure back to UI using a message box.
            public delegate void Exec<T>(T t, VirtualInfrastructure.MethodInvocationReturnHandler hndlr);

            /// <summary>
            /// Single-host convenience overload: wraps the node in a one-element array, and the
            /// list path then routes a count of one back to the single-target Queue.
            /// </summary>
            public static void Queue(HostSystemNode target, VirtualInfrastructure.MethodName mn)
                => Queue(new[] { target }, mn);

            /// <summary>
            /// Like the overload above, but arg1 is bound once into the delegate and passed on
            /// every call.
            /// </summary>
            public static void QueueWithParam<P1>(HostSystemNode target, VirtualInfrastructure.MethodName mn, P1 arg1)
                => QueueWithParam(new[] { target }, mn, arg1);

            /// <summary>
            /// Resolves the delegate against Dorsalix.HostSystem before queueing, so a lookup
            /// failure surfaces here, outside the try block of the single-target Queue.
            /// </summary>
            public static void Queue(IList<HostSystemNode> targets, VirtualInfrastructure.MethodName mn)
                => Queue(targets, GetOpenAsyncDelegate<HostSystemNode, Dorsalix.HostSystem>(mn));

            /// <summary>
            /// P1 is inferred from arg1 unless the caller states it, and it must match the server
            /// method's first parameter type for GetMethod to find the overload.
            /// </summary>
            public static void QueueWithParam<P1>(IList<HostSystemNode> targets, VirtualInfrastructure.MethodName mn, P1 arg1)
                => Queue(targets, GetOpenAsyncDelegate<HostSystemNode, Dorsalix.HostSystem, P1>(mn, arg1));

            /// <summary>
            /// VM equivalent of the single-host overload; the array lets the shared list logic pick
            /// the single or batch path.
            /// </summary>
            public static void Queue(VirtualMachineNode target, VirtualInfrastructure.MethodName mn)
                => Queue(new[] { target }, mn);

            /// <summary>
            /// Binds the method against Dorsalix.VirtualMachine; no VM overload with an extra
            /// argument exists in this class.
            /// </summary>
            public static void Queue(IList<VirtualMachineNode> targets, VirtualInfrastructure.MethodName mn)
                => Queue(targets, GetOpenAsyncDelegate<VirtualMachineNode, Dorsalix.VirtualMachine>(mn));


            // GetOpenAsyncDelegate() returns a delegate allowing to call a method the same
            // way we call an instance method, but with an extra leading argument that
            // specifies the instance that affects the method call (i.e. the "this".)
            // Since the header defines only the signature of the call and not the
            // implementation, we fetch an open method (declarer for any instance) from
            // the target's method, append the MethodInvocationReturnHandler argument
            // that was specified by the caller to the argument lists for Func<dud>
            private static Exec<T> GetOpenAsyncDelegate<T, M>(VirtualInfrastructure.MethodName mn)
                    where T : InventoryTreeNode
                    where M : VirtualInfrastructure.ManagedObject
            {
                // MethodInfo comes from the metadata and may describe any overload; only its name
                // and declaring type are used below.
                var method = mn.MethodInfo;
                // Looks up, by name, the overload whose only parameter is the return handler,
                // which is the asynchronous form; GetMethod returns null if no such overload
                // exists.
                var openMethod = method.DeclaringType.GetMethod(method.Name, new Type[] { 
                    typeof(VirtualInfrastructure.MethodInvocationReturnHandler) });
                // With no target object, CreateDelegate binds an open instance delegate whose
                // first parameter supplies "this"; it throws if openMethod is null or does not fit
                // AsyncNoParamMethod2<M>.
                var dele = Delegate.CreateDelegate(
                    typeof(AsyncNoParamMethod2<M>), openMethod);
                // The cast cannot fail here, because CreateDelegate was asked for exactly this
                // delegate type.
                var openInstanceMethod = dele as AsyncNoParamMethod2<M>;
                // Adapts the delegate to work on tree nodes; "as M" gives null when the node's
                // ManagedObject is not an M.
                return (t, h) => openInstanceMethod(t.ManagedObject as M, h);
            }

            /// <summary>
            /// One-argument variant: arg1 is captured in the returned closure, so every target in a
            /// batch receives the same value.
            /// </summary>
            private static Exec<T> GetOpenAsyncDelegate<T, M, P1>(VirtualInfrastructure.MethodName mn, P1 arg1)
                    where T : InventoryTreeNode
                    where M : VirtualInfrastructure.ManagedObject
            {
                // As in the no-argument variant, the metadata only identifies the method by name
                // and declaring type.
                var method = mn.MethodInfo;
                // The parameter list (P1, handler) picks the asynchronous overload; for example
                // Reboot with P1 = bool needs an overload Reboot(bool,
                // MethodInvocationReturnHandler).
                var openMethod = method.DeclaringType.GetMethod(method.Name, new Type[]
                {
                    typeof(P1), typeof(VirtualInfrastructure.MethodInvocationReturnHandler)
                });
                // Binds the found method as an open instance delegate of type
                // Async1ParamMethod2<M, P1>.
                var dele = Delegate.CreateDelegate(
                    typeof(Async1ParamMethod2<M, P1>), openMethod);
                // Safe cast to the exact delegate type requested from CreateDelegate.
                var openInstanceMethod = dele as Async1ParamMethod2<M, P1>;
                // Supplies the node's managed object as the instance, then the captured arg1, then
                // the handler given at execution time.
                return (t, h) => openInstanceMethod(t.ManagedObject as M, arg1, h);
            }

            /// <summary>
            /// Single-target path: each call gets its own watcher from TaskCompletion, and any
            /// exception thrown while starting the call is shown in a dialog instead of
            /// propagating.
            /// </summary>
            private static void Queue<T>(T target, Exec<T> exec)
            {
                try {
                    // The watcher is created fresh for this call and given to the server method as
                    // its return handler.
                    exec(target, TaskCompletion.GetWatcher());
                } catch (Exception e) {
                    // Covers only failures raised while the invocation starts; what the watcher
                    // does with later results is decided by TaskCompletion.
                    Dialogs.ShowException(e);
                }
            }

            /// <summary>
            /// Batch path: fans one operation out over several targets and reports them together
            /// through a MultiOp.
            /// </summary>
            private static void Queue<T>(IList<T> targets, Exec<T> exec)
            {
                // A null or empty selection is a no-op, so callers need not check before queueing.
                if (targets == null || targets.Count == 0) {
                    return;
                }
                // To execute a command as single, call Queue(target, cmd)
                // Even if collection has just one elements, let's avoid multi-op logic here.
                if (targets.Count == 1) {
                    // Routes a lone target through the single-target path so it gets the ordinary
                    // watcher and the exception dialog.
                    Queue(targets[0], exec);
                    return;
                }
                // For example, with three hosts the loop requests three handlers from the same
                // MultiOp, and then Done is called once.
                MultiOp mop = new MultiOp();
                foreach (T target in targets)
                {
                    // Each invocation gets its own handler from mop, so every result is tracked
                    // inside the batch.
                    exec(target, mop.NewOp());
                }
                // Called only after every target has been given its handler, so the MultiOp sees
                // the full set of operations before it is closed.
                mop.Done();
            }
        }
        #endregion
        /// <summary>
        /// Shows a Yes/No warning with No as the default button, so pressing Enter declines;
        /// returns true only when the user clicks Yes.
        /// </summary>
        private static bool GiveWarning(string caption, string message)
        {
            // Dialogs.ShowWarning takes the message first and the caption second, the reverse of
            // this method's parameters.
            return Dialogs.ShowWarning(
                message,
                caption,
                MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        /// <summary>
        /// Formatting overload: for example, a format such as "Remove {0}?" with args holding a
        /// host name becomes the message; string.Format throws FormatException if the format refers
        /// to more args than are given.
        /// </summary>
        private static bool GiveWarning(string caption, string format, params object[] args)
        {
            return Dialogs.ShowWarning(
                string.Format(format, args),
                caption,
                MessageBoxButtons.YesNo, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
        }

        /// <summary>
        /// Commands and handlers for the inventory root node.
        /// </summary>
        public class Root
        {
            #region Root Node Actions
            /// <summary>
            /// Enabled by the AddStandaloneHost privilege alone; no Check is added, so server state
            /// does not affect it.
            /// </summary>
            public static readonly Common.Actions.UiAction AddHostAction =
               UiAction<RootNode>.New(PluginResource.Action_Root_AddHost_Label)
               .Icon("Add_host")
               .Shortcut(Keys.H | Keys.Control)
               .Privilege(XhmMeta.ServiceInstance.AddStandaloneHost)
               .Execute(AddHost)
               .ToAction();

            /// <summary>
            /// Needs the same privilege as adding one host and binds Ctrl+M.
            /// </summary>
            public static readonly Common.Actions.UiAction AddHostsFromSCVMMAction =
               UiAction<RootNode>.New(PluginResource.Action_Root_AddHostsFromSCVMM_Label)
               .KillSwitch(false)
               .Icon("add_hosts")
               .Shortcut(Keys.M | Keys.Control)
               .Privilege(XhmMeta.ServiceInstance.AddStandaloneHost)
               .Execute(AddHostsFromSCVMM)
               .ToAction();

            /// <summary>
            /// Runs the add-host wizard and, only if it completes, asks the server to add the host
            /// with the collected connect spec.
            /// </summary>
            public static void AddHost(RootNode rootNode)
            {
                try
                {
                    // A null root node quietly does nothing, without any dialog.
                    if (rootNode == null)
                    {
                        return;
                    }
                    // The wizard is disposed when the using block ends, whether the wizard
                    // completes, is cancelled or throws.
                    using (pellaZa.AddHostWizard.NWz task = new AddHostWizard.NWz())
                    {
                        // The wizard needs the service of the node's owner before Run is called.
                        task.ServiceDetails = rootNode.Owner.Service;
                        // Run returns false when the wizard is cancelled, and then no server call
                        // is made.
                        if (task.Run(null))
                        {
                            // GetRefreshingWatcher is used because adding a host changes the
                            // inventory tree below the root.
                            rootNode.ManagedObject.AddStandaloneHost(task.GetConnectSpec(), TaskCompletion.GetRefreshingWatcher());
                        }
                    }

                    
                }
                catch (Exception e)
                {
                    // Catches failures from the wizard and from starting AddStandaloneHost alike.
                    Dialogs.ShowException(e);
                }
            }

            public static void AddHostsFromSCVMM(RootNode rootNode)
            {
            }

            #endregion
            #region Root batch conversion
            /// <summary>
            /// Starts the converter flow with no source node, passing only the owner's service;
            /// node must be non-null because Owner is read from it.
            /// </summary>
            public static void Convert(RootNode node)
            {
               ConverterService.ConvertToVm(null, node.Owner.Service);
            }
            #endregion
        }

        /// <summary>
        /// Commands and handlers for host nodes.
        /// </summary>
        public class Host
        {
            #region Host Node Actions
            /// <summary>
            /// Ctrl+N; enabled only when the host is connected and the user holds the CreateVm
            /// privilege.
            /// </summary>
            public static readonly Common.Actions.UiAction CreateVMAction =
               UiAction<HostSystemNode>.New(PluginResource.Action_Host_CreateVM_Label)
               .Icon("New_VM")
               .Shortcut(Keys.N | Keys.Control)
               .Privilege(XhmMeta.HostSystem.CreateVm)
               .Execute(CreateVM)
               .Check(Condition.HostConnected)
               .ToAction();

            /// <summary>
            /// Registers both a single-node handler and a list handler; the HostDisconnected check
            /// together with RemoveWhenDisabled takes the entry out when the host is not
            /// disconnected.
            /// </summary>
            public static readonly Common.Actions.UiAction ConnectAction =
                UiAction<HostSystemNode>.New(PluginResource.Action_Host_Connect_Label)
                .Privilege(XhmMeta.HostSystem.Reconnect)
                .Execute(Connect)
                .Execute(ConnectMany)
                .Check(Condition.HostDisconnected)
                .RemoveWhenDisabled()
                .ToAction();
            /// <summary>
            /// Mirror of ConnectAction: enabled only for connected hosts and likewise removed when
            /// disabled.
            /// </summary>
            public static readonly Common.Actions.UiAction DisconnectAction = 
                UiAction<HostSystemNode>.New(PluginResource.Action_Host_Disconnect_Label)
               .Privilege(XhmMeta.HostSystem.Disconnect)
               .Execute(Disconnect)
               .Execute(DisconnectMany)
               .Check(Condition.HostConnected)
               .RemoveWhenDisabled()
               .ToAction();

            /// <summary>
            /// Single and list handlers both ask for confirmation before anything is sent to the
            /// server.
            /// </summary>
            public static readonly Common.Actions.UiAction ShutdownAction = 
                UiAction<HostSystemNode>.New(PluginResource.Action_Host_Shutdown_Label)
                .Icon("Host_Shutdown16")
                .Shortcut(Keys.Q | Keys.Control)
                .Privilege(XhmMeta.HostSystem.Shutdown)
                .Execute(Shutdown)
                .Execute(ShutdownMany)
                .Check(Condition.HostConnected)
                .ToAction();

            /// <summary>
            /// Same pattern as ShutdownAction, with Ctrl+P and the Reboot privilege.
            /// </summary>
            public static readonly Common.Actions.UiAction RebootAction = 
                UiAction<HostSystemNode>.New(PluginResource.Action_Host_Reboot_Label)
               .Icon("Host_Reboot16")
               .Shortcut(Keys.P | Keys.Control)
               .Privilege(XhmMeta.HostSystem.Reboot)
               .Execute(Reboot)
               .Execute(RebootMany)
               .Check(Condition.HostConnected)
               .ToAction();

            /// <summary>
            /// No Privilege call; enabled only when the host is connected and the node reports
            /// IsOpenConsoleEnabled, and both checks must pass.
            /// </summary>
            public static readonly Common.Actions.UiAction OpenConsoleAction = 
               UiAction<HostSystemNode>.New(PluginResource.Action_Host_OpenConsole_Label)
               .KillSwitch(false)
               .Icon("Console16")
               .Shortcut(Keys.O | Keys.Control)
                .Execute(OpenConsole)
               .Check(Condition.HostConnected)
               .Check(node => node.IsOpenConsoleEnabled)
               .ToAction();

            /// <summary>
            /// Has neither a privilege nor a state check, so it is offered for hosts in any state.
            /// </summary>
            public static readonly Common.Actions.UiAction RemoveAction = 
                UiAction<HostSystemNode>.New(PluginResource.Action_Host_Remove_Label)
                .Shortcut(Keys.R | Keys.Control)
                .Execute(Remove)
                .Execute(RemoveMany)
                .ToAction();

            /// <summary>
            /// Confirms with the host's name in the message, then queues ManagedEntity.Destroy on
            /// the host.
            /// </summary>
            public static void Remove(HostSystemNode selectedNode)
            {
                if (GiveWarning (PluginResource.Common_UiCommands_RemoveWarningCaption, PluginResource.Common_UiCommands_RemoveWarningParams, selectedNode.Name))
                {
                    // The method metadata comes from the Vmomi ManagedEntity meta types, while the
                    // delegate is bound against Dorsalix.HostSystem; the lookup uses the declaring
                    // type recorded in the metadata.
                    OpExecutor.Queue(selectedNode, VmomiMeta.ManagedEntity.Destroy);
                }
            }

            /// <summary>
            /// One generic warning covers the whole selection; no host names are listed.
            /// </summary>
            public static void RemoveMany(List<HostSystemNode> hosts)
            {
                if (GiveWarning(PluginResource.Common_UiCommands_RemoveWarningCaption, PluginResource.Common_UiCommands_RemoveWarningMany))
                {
                    // Goes through the list overload, which picks the single or MultiOp path from
                    // the count.
                    OpExecutor.Queue(hosts, VmomiMeta.ManagedEntity.Destroy);
                }
            }

            /// <summary>
            /// Confirms with the host's name, then queues HostSystem.Reboot with the constant true
            /// as its one argument.
            /// </summary>
            public static void Reboot(HostSystemNode hostNode)
            {
                if (GiveWarning(PluginResource.Common_UiCommands_RebootWarningCaption, PluginResource.Common_UiCommands_RebootWarningParams, hostNode.Name))
                {
                    // P1 is inferred as bool, so the overload found must be Reboot(bool, handler).
                    OpExecutor.QueueWithParam(hostNode, XhmMeta.HostSystem.Reboot, true);
                }
            }


            /// <summary>
            /// Batch reboot; every host receives the same true argument, captured once in the
            /// delegate.
            /// </summary>
            public static void RebootMany (List<HostSystemNode> hosts)
            {
                if (GiveWarning(PluginResource.Common_UiCommands_RebootWarningCaption, PluginResource.Common_UiCommands_RebootWarningMany))
                {
                    OpExecutor.QueueWithParam(hosts, XhmMeta.HostSystem.Reboot, true);
                }
            }

            /// <summary>
            /// Tries to reconnect with the stored settings first; if that task ends in error, it
            /// opens the add-host wizard preset to this host so new connection details can be
            /// collected.
            /// </summary>
            public static void Connect(HostSystemNode hostNode)
            {
                try
                {
                    Vmomi.Host.ConnectSpec.NewInstance();
                    // Reconnect with a null spec and no handler returns the server task, which is
                    // then matched to its vCenter-side task.
                    Vmomi.Task task = hostNode.ManagedObject.Reconnect(null);
                    Vmomi.Task vcTask = Helper.FindVCTask(hostNode.Owner.Service, task);
                    // handleErrors is passed so TaskMonitor deals with a failed task itself; the
                    // task state is read afterwards below.
                    VpxClientCommon.TaskMonitor.Watch(vcTask, VpxClientCommon.TaskMonitor.Options.handleErrors);
                    Vmomi.TaskInfo info = vcTask.GetInfo();
                    // Only the error state triggers the wizard; any other state leads to a plain
                    // refresh of the node.
                    if (info.State_ == Vmomi.TaskInfo.State.error)
                    {
                        using (pellaZa.AddHostWizard.NWz wizard = new AddHostWizard.NWz())
                        {
                            wizard.ServiceDetails = hostNode.Owner.Service;
                            // Setting HostToConnect tells the wizard which existing host it is
                            // reconnecting.
                            wizard.HostToConnect = hostNode.ManagedObject;
                            if (wizard.Run(null))
                            {
                                // The second attempt uses the wizard's spec and a refreshing
                                // watcher, so the tree updates once it finishes.
                                hostNode.ManagedObject.Reconnect(wizard.GetConnectSpec(), TaskCompletion.GetRefreshingWatcher());
                            }
                        }
                    }
                    else
                    {
                        // The first attempt did not end in error, so only the node's cached data
                        // is reloaded.
                        hostNode.RefreshData();
                    }
                }
                catch (Exception e)
                {
                    Dialogs.ShowException(e);
                }
            }

            /// <summary>
            /// Batch reconnect uses a null spec for every host and does not fall back to the wizard
            /// as the single-host path does; the explicit type argument is required because a null
            /// literal gives P1 nothing to infer from.
            /// </summary>
            public static void ConnectMany(List<HostSystemNode> hosts)
            {
                OpExecutor.QueueWithParam<Vmomi.Host.ConnectSpec>(hosts, XhmMeta.HostSystem.Reconnect, null);
            }

            /// <summary>
            /// Confirms with the host's name before queueing HostSystem.Disconnect.
            /// </summary>
            public static void Disconnect(HostSystemNode hostNode)
            {
                if (GiveWarning(PluginResource.Common_UiCommands_DisconnectWarningCaption, PluginResource.Common_UiCommands_DisconnectWarningParams, hostNode.Name))
                {
                    OpExecutor.Queue(hostNode, XhmMeta.HostSystem.Disconnect);
                }
            }

            /// <summary>
            /// Batch disconnect after one generic confirmation.
            /// </summary>
            public static void DisconnectMany(List<HostSystemNode> hosts)
            {
                if (GiveWarning(PluginResource.Common_UiCommands_DisconnectWarningCaption, PluginResource.Common_UiCommands_DisconnectWarningMany))
                {
                    OpExecutor.Queue(hosts, XhmMeta.HostSystem.Disconnect);
                }
            }

            /// <summary>
            /// Confirms, then queues Shutdown with the constant true as its only argument, matching
            /// Shutdown(bool, handler).
            /// </summary>
            public static void Shutdown(HostSystemNode hostNode)
            {
                if (GiveWarning(PluginResource.Common_UiCommands_ShutdownWarningCaption, PluginResource.Common_UiCommands_ShutdownWarningParams, hostNode.Name))
                {
                    OpExecutor.QueueWithParam(hostNode, XhmMeta.HostSystem.Shutdown, true);
                }
            }

            /// <summary>
            /// Batch shutdown; the same true argument goes to every host.
            /// </summary>
            public static void ShutdownMany(List<HostSystemNode> hosts)
            {
                if (GiveWarning(PluginResource.Common_UiCommands_ShutdownWarningCaption, PluginResource.Common_UiCommands_ShutdownWarningMany))
                {
                    OpExecutor.QueueWithParam(hosts, XhmMeta.HostSystem.Shutdown, true);
                }
            }
            

            /// <summary>
            /// Opens a remote console only when the host's terminal service state is Running;
            /// otherwise it shows a warning naming the host.
            /// </summary>
            public static void OpenConsole(HostSystemNode node)
            {
                HostSystemNode hostNode = node;
                // Checked here as well as through IsOpenConsoleEnabled, because the service state
                // can differ from what the action check saw.
                if (hostNode.TsState != Dorsalix.HostSystem.TermServiceState.Running)
                {
                    string msg = string.Format(PluginResource.OpenConsole_TSNotRunning_Warning, hostNode.Name);
                    Dialogs.ShowWarning(msg, PluginResource.OpenConsole_TSNotRuning_Caption);
                    return;
                }
                RemoteConsole.FormConsoleManager.OpenConsole(node);
            }

            #endregion

            #region Host Node Actions

            /// <summary>
            /// Opens the VM configuration wizard for the host and creates the VM only when the
            /// wizard ends with OK.
            /// </summary>
            public static void CreateVM(HostSystemNode hostNode)
            {
                // Stays null unless the user confirms, and the null check after the using block
                // depends on that.
                Vmomi.Vm.ConfigSpec spec = null;

                using (var configEditor = new VMConfig.NWz(hostNode))
                {
                    // Initialize has to run before Run so the wizard is set up for this host.
                    configEditor.Initialize();
                    configEditor.Run(VpxClient.Common.Globals.TheApp);
                    // Any result other than OK, such as a cancel, leaves spec null and no VM is
                    // created.
                    if (configEditor.DialogResult == DialogResult.OK)
                    {
                        spec = configEditor.GetSpec();
                    }
                }
                // The server call is made after the wizard is disposed, so the spec must hold
                // everything CreateVm needs.
                if (spec != null)
                {
                    try
                    {
                        // Refreshing watcher so the new VM appears under the host once the task
                        // completes.
                        hostNode.ManagedObject.CreateVm(spec, TaskCompletion.GetRefreshingWatcher());
                    }
                    catch (Exception e)
                    {
                        Dialogs.ShowException(e);
                    }
                }
            }
            #endregion
            #region Host batch conversion
            /// <summary>
            /// Same converter entry as the root's Convert: no source, only the owner's service.
            /// </summary>
            public static void Convert(HostSystemNode node)
            {
               ConverterService.ConvertToVm(null, node.Owner.Service);
            }
            #endregion
        }

        /// <summary>
        /// Commands and handlers for virtual machine nodes.
        /// </summary>
        public class VirtualMachine
        {
            #region VirtualMachine Node Actions

            /// <summary>
            /// Every VM power action requires the parent host to be connected; PowerOn is also
            /// limited to VMs that are not powered on.
            /// </summary>
            public static readonly Common.Actions.UiAction PowerOnAction =
                UiAction<VirtualMachineNode>.New(PluginResource.Action_VM_PowerOn_Label)
                .Shortcut(Keys.B | Keys.Control)
                .Privilege(XhmMeta.VirtualMachine.PowerOn)
                .Execute(PowerOn)
                .Execute(PowerOnMany)
                .Check(Condition.VMHostConnected)
                .Check(Condition.VMIsNotOn)
                .ToAction();

            /// <summary>
            /// PowerOff, Suspend and Reset each need the VM to be poweredOn as well as a connected
            /// host.
            /// </summary>
            public static readonly Common.Actions.UiAction PowerOffAction =
                UiAction<VirtualMachineNode>.New(PluginResource.Action_VM_PowerOff_Label)
                .Shortcut(Keys.E | Keys.Control)
                .Privilege(XhmMeta.VirtualMachine.PowerOff)
                .Execute(PowerOff)
                .Execute(PowerOffMany)
                .Check(Condition.VMHostConnected)
                .Check(Condition.VMIsOn)
                .ToAction();

            public static readonly Common.Actions.UiAction SuspendAction =
                UiAction<VirtualMachineNode>.New(PluginResource.Action_VM_Suspend_Label)
                .Shortcut(Keys.Z | Keys.Control)
                .Privilege(XhmMeta.VirtualMachine.Suspend)
                .Execute(Suspend)
                .Execute(SuspendMany)
                .Check(Condition.VMHostConnected)
                .Check(Condition.VMIsOn)
                .ToAction();

            public static readonly Common.Actions.UiAction ResetAction =
                UiAction<VirtualMachineNode>.New(PluginResource.Action_VM_Reset_Label)
                .Shortcut(Keys.T | Keys.Control)
                .Privilege(XhmMeta.VirtualMachine.Reset)
                .Execute(Reset)
                .Execute(ResetMany)
                .Check(Condition.VMHostConnected)
                .Check(Condition.VMIsOn)
                .ToAction();

            /// <summary>
            /// Adds Helper.IsVmToolRunning as a third check, because a guest shutdown is carried
            /// out inside the guest.
            /// </summary>
            public static readonly Common.Actions.UiAction ShutdownGuestAction =
               UiAction<VirtualMachineNode>.New(PluginResource.Action_VM_ShutdownGuest_Label)
               .Shortcut(Keys.D | Keys.Control)
               .Privilege(XhmMeta.VirtualMachine.ShutdownGuest)
               .Execute(ShutdownGuest)
               .Execute(ShutdownGuestMany)
               .Check(Condition.VMHostConnected)
               .Check(Condition.VMIsOn)
               .Check(Helper.IsVmToolRunning)
               .ToAction();

            /// <summary>
            /// Needs a connected host, a powered-on VM and IsOpenConsoleEnabled on the node; there
            /// is no privilege check.
            /// </summary>
            public static readonly Common.Actions.UiAction OpenConsoleAction =
               UiAction<VirtualMachineNode>.New(PluginResource.Action_VM_OpenConsole_Label)
               .KillSwitch(false)
               .Icon("Console16")
               .Shortcut(Keys.O | Keys.Control)
               .Execute(OpenConsole)
               .Check(Condition.VMHostConnected)
               .Check(Condition.VMIsOn)
               .Check(node => node.IsOpenConsoleEnabled)
               .ToAction();

            /// <summary>
            /// Registers only a single-node handler, with null as the default page, so there is no
            /// batch edit.
            /// </summary>
            public static readonly Common.Actions.UiAction EditAction =
                UiAction<VirtualMachineNode>.New(PluginResource.Action_VM_Edit_Label)
                .Icon("icon_VmSetting16")
                .Shortcut(Keys.Y | Keys.Control)
                .Execute(node => Edit(node, null))
                .Check(Condition.VMHostConnected)
                .ToAction();

            /// <summary>
            /// Allowed only for VMs that are not powered on; the single and batch handlers remove
            /// VMs by different routes, shown below.
            /// </summary>
            public static readonly Common.Actions.UiAction DeleteVMAction =
                UiAction<VirtualMachineNode>.New(PluginResource.Action_VM_DeleteVM_Label)
                .Shortcut(Keys.R | Keys.Control)
                .Execute(DeleteVM)
                .Execute(DeleteVMMany)
                .Check(Condition.VMHostConnected)
                .Check(Condition.VMIsNotOn)
                .ToAction();

            /// <summary>
            /// The action stays enabled for any VM on a connected host; feature, configuration and
            /// power-state checks happen inside Convert and are reported as dialogs.
            /// </summary>
            public static readonly Common.Actions.UiAction ConvertAction =
                UiAction<VirtualMachineNode>.New(PluginResource.Action_VM_Convert_Label)
                .Icon("ConvertToVShpere16")
                .Execute(Convert)
                .Check(Condition.VMHostConnected)
                .ToAction();

            /// <summary>
            /// Starts power-on without asking for confirmation.
            /// </summary>
            public static void PowerOn(VirtualMachineNode VmNode)
            {
                OpExecutor.Queue(VmNode, XhmMeta.VirtualMachine.PowerOn);
            }

            /// <summary>
            /// Batch power-on, also without confirmation.
            /// </summary>
            public static void PowerOnMany(List<VirtualMachineNode> vms)
            {
                OpExecutor.Queue(vms, XhmMeta.VirtualMachine.PowerOn);
            }

            /// <summary>
            /// The statement under the if has no braces; only the Queue call depends on the
            /// confirmation.
            /// </summary>
            public static void PowerOff(VirtualMachineNode VmNode)
            {
                if (GiveWarning (PluginResource.Common_UiCommands_PowerOffWarningCaption, PluginResource.Common_UiCommands_PowerOffWarningParams, VmNode.Name))
                    OpExecutor.Queue(VmNode, XhmMeta.VirtualMachine.PowerOff);
                
            }

            public static void PowerOffMany(List<VirtualMachineNode> vms)
            {
                if (GiveWarning (PluginResource.Common_UiCommands_PowerOffWarningCaption, PluginResource.Common_UiCommands_PowerOffWarningMany))
                    OpExecutor.Queue(vms, XhmMeta.VirtualMachine.PowerOff);
                
            }

            /// <summary>
            /// Confirms with the VM's name, then queues Suspend.
            /// </summary>
            public static void Suspend(VirtualMachineNode VmNode)
            {
                if (GiveWarning (PluginResource.Common_UiCommands_SuspendWarningCaption, PluginResource.Common_UiCommands_SuspendWarningParams, VmNode.Name))
                    OpExecutor.Queue(VmNode, XhmMeta.VirtualMachine.Suspend);
                
            }

            public static void SuspendMany(List<VirtualMachineNode> vms)
            {
                if (GiveWarning (PluginResource.Common_UiCommands_SuspendWarningCaption, PluginResource.Common_UiCommands_SuspendWarningMany))
                    OpExecutor.Queue(vms, XhmMeta.VirtualMachine.Suspend);
            }

            /// <summary>
            /// Confirms with the VM's name, then queues Reset.
            /// </summary>
            public static void Reset(VirtualMachineNode VmNode)
            {
                if (GiveWarning (PluginResource.Common_UiCommands_ResetWarningCaption, PluginResource.Common_UiCommands_ResetWarningParams, VmNode.Name))
                    OpExecutor.Queue(VmNode, XhmMeta.VirtualMachine.Reset);
            }

            public static void ResetMany(List<VirtualMachineNode> vms)
            {
                if (GiveWarning (PluginResource.Common_UiCommands_ResetWarningCaption, PluginResource.Common_UiCommands_ResetWarningMany))
                    OpExecutor.Queue(vms, XhmMeta.VirtualMachine.Reset);
                
            }

            #endregion

            #region VirtualMachine Node Actions

            /// <summary>
            /// Uses the parent host's terminal service state to decide whether the console may
            /// open; "as" yields null for a non-host parent, and reading TsState from it then
            /// throws.
            /// </summary>
            public static void OpenConsole(VirtualMachineNode node)
            {
                HostSystemNode hostNode = node.ParentNode as HostSystemNode;
                Dorsalix.HostSystem.TermServiceState state = hostNode.TsState;
                // When the host's terminal service is not Running, the user sees a warning that
                // names the host and no console is opened.
                if (state != Dorsalix.HostSystem.TermServiceState.Running)
                {
                    string msg = string.Format(PluginResource.OpenConsole_TSNotRunning_Warning, hostNode.Name);
                    Dialogs.ShowWarning(msg, PluginResource.OpenConsole_TSNotRuning_Caption);
                    return;
                }
                // The console is opened for the VM node, not for its host.
                RemoteConsole.FormConsoleManager.OpenConsole(node);
            }
            #endregion
            #region Virtual machine conversion

            /// <summary>
            /// Checks three preconditions in order, each with its own info dialog and early return:
            /// the conversion feature, a configured converter and a powered-on VM; only then does
            /// it run the wizard.
            /// </summary>
            public static void Convert(VirtualMachineNode node)
            {
                if (!Helper.HasFeature(node, XhmFeatures.Conversion))
                {
                    Dialogs.ShowInfo(PluginResource.ConvWZ_Unavailable_NotSupported_Msg, PluginResource.ConvWZ_Unavailable_Title);
                    return;
                }
                // Reads the converter flag from the service's volatile data, so it reflects the
                // service state at the moment of the click.
                if (!node.Owner.Service.VolatileData.ConverterConfigured)
                {
                    Dialogs.ShowInfo(PluginResource.ConvWZ_Unavailable_NotConfigured_Msg, PluginResource.ConvWZ_Unavailable_Title);
                    return;
                }
                // A powered-off or suspended VM stops here, although the action itself was enabled
                // for it.
                if (node.PowerState != Vmomi.VirtualMachine.PowerState.poweredOn)
                {
                    Dialogs.ShowInfo(PluginResource.ConvWZ_Unavailable_NonRunning_Msg, PluginResource.ConvWZ_Unavailable_Title);
                    return;
                }
                // Stays null unless the wizard ends with OK, and the null check below depends on
                // that.
                Dorsalix.Converter.ConversionJobSpec spec = null;
                using (var convertWz = new Converter.ConvertWz())
                {
                    // The wizard is initialized with the source node before Run.
                    convertWz.Initialize(node);
                    convertWz.Run(VpxClient.Common.Globals.TheApp);
                    if (convertWz.DialogResult == DialogResult.OK)
                    {
                        spec = convertWz.GetSpec();
                    }
                }
                if (spec != null)
                {
                    // The conversion manager comes from the service's extension, not from the VM
                    // object.
                    Dorsalix.Converter.ConversionManager cm = node.Owner.Service.ExtensionSC.ConversionManager;
                    try
                    {
                        // Uses a plain watcher rather than a refreshing one, unlike CreateVM and
                        // Edit.
                        cm.ConvertVm(node.ManagedObject, spec, TaskCompletion.GetWatcher());
                    }
                    catch (Exception e)
                    {
                        Dialogs.ShowException(e);
                    }
                }
            }
            #endregion
            #region VirtualMachine Node Actions

            /// <summary>
            /// Checks VM tools again at click time; the action check may have run against older
            /// state.
            /// </summary>
            public static void ShutdownGuest(VirtualMachineNode VmNode)
            {
                if (Helper.IsVmToolRunning(VmNode))
                {
                    // The if has no braces, so only the Queue call depends on the confirmation.
                    if (GiveWarning (PluginResource.Common_UiCommands_ShutdownVmWarningCaption, PluginResource.Common_UiCommands_ShutdownVmWarningParams, VmNode.Name))
                    OpExecutor.Queue(VmNode, XhmMeta.VirtualMachine.ShutdownGuest);
                } else
                {
                    // Without running tools, the user gets an error dialog and no task is sent.
                    Dialogs.ShowError(PluginResource.NoGuestTool_ShutDown_Warning);

                }
            }

            /// <summary>
            /// The batch path does not test tools per VM as ShutdownGuest does; one generic
            /// confirmation covers all.
            /// </summary>
            public static void ShutdownGuestMany(List<VirtualMachineNode> vms)
            {
                if (GiveWarning (PluginResource.Common_UiCommands_ShutdownVmWarningCaption, PluginResource.Common_UiCommands_ShutdownVmWarningMany))
                    OpExecutor.Queue(vms, XhmMeta.VirtualMachine.ShutdownGuest);
            }

            /// <summary>
            /// Opens the configuration editor, optionally on defaultPage, and applies the edited
            /// spec with Reconfigure when the user confirms.
            /// </summary>
            public static void Edit(VirtualMachineNode vmNode, string defaultPage)
            {
                try
                {
                    using (VMConfig.ConfigEditor configEditor = new VMConfig.ConfigEditor(vmNode, defaultPage))
                    {
                        // The editor's service is taken from the VM's managed object and set
                        // before Run.
                        configEditor.VIService = vmNode.ManagedObject.Service;

                        DialogResult dr = configEditor.Run(VpxClient.Common.Globals.TheApp);
                        if (DialogResult.OK == dr)
                        {
                            // OutSpec is read before the editor is disposed at the end of the
                            // using block.
                            vmNode.ManagedObject.Reconfigure(configEditor.OutSpec, TaskCompletion.GetRefreshingWatcher());
                        }
                    }
                } catch (VMConfig.ConfigEditor.StartupException e)
                {
                    // A startup failure shows a generic message to the user, and the exception
                    // detail goes only to the trace log.
                    string message = PluginResource.CfgEdit_General_StartupFailure;
                    Dialogs.ShowError(message);
                    torveTia.Logger.Log.Trace(e, "ConfigEditor startup failure");
                } catch (Vmomi.Fault.InvalidState e)
                {
                    // InvalidState is caught ahead of the general handler so the user sees the
                    // reconfigure-failed text with the exception.
                    Dialogs.ShowException(e, PluginResource.CfgEdit_General_ReconfigFailed);
                } catch (Exception e)
                {
                    // All remaining failures, from the editor or from starting Reconfigure, get
                    // the standard exception dialog.
                    Dialogs.ShowException(e);
                }
            }
            /// <summary>
            /// Takes the base InventoryTreeNode type and removes through
            /// Helper.DestroyManagedEntity with null as its second argument, not through
            /// OpExecutor.
            /// </summary>
            public static void DeleteVM(InventoryTreeNode VMNode)
            {
                if (GiveWarning (PluginResource.Common_UiCommands_RemoveVMWarningCaption, PluginResource.Common_UiCommands_RemoveVMWarningParams, VMNode.Name))
                {
                    Helper.DestroyManagedEntity(VMNode, null);
                }
            }
            /// <summary>
            /// Batch removal uses OpExecutor with ManagedEntity.Destroy bound against
            /// Dorsalix.VirtualMachine.
            /// </summary>
            public static void DeleteVMMany(List<VirtualMachineNode> vms)
            {
                if (GiveWarning (PluginResource.Common_UiCommands_RemoveVMWarningCaption, PluginResource.Common_UiCommands_RemoveVMWarningMany))
                {
                    OpExecutor.Queue(vms, VmomiMeta.ManagedEntity.Destroy);
                }
            }

            /// <summary>
            /// Renames without asking for confirmation; the refreshing watcher updates the tree,
            /// and failures to start the call are shown in a dialog.
            /// </summary>
            public static void Rename(VirtualMachineNode VmNode, string newName)
            {
                try
                {
                    VmNode.ManagedObject.Rename(newName, TaskCompletion.GetRefreshingWatcher());
                }
                catch (Exception e)
                {
                    Dialogs.ShowException(e);
                }
            }
            #endregion

        }
    }
}
