/*
 * Shows an HTML page for one selected virtual machine node and keeps it current with that VM's
 * power state, its parent host's connection state and the service connection. The SelectedVmNode
 * setter, OnVisibleChanged and Dispose attach and detach the same four listeners, so the view is
 * only subscribed while it is visible and has a node. Each relevant update calls LoadHtml, which
 * queues navigation to the page on the control's thread. When VmHtmlLoaded runs after the page
 * loads, the view works out which named commands to disable and passes that list to the page
 * through SetHTMLCommands. Link hosts caught in mHtmlView_Navigating and the public action methods
 * send user actions to UiCommands for the selected node.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using static Vmomi.Core.PropertyCollector;
using PowerState = Vmomi.VirtualMachine.PowerState;
using VmomiSupport.MetaTypes.Dorsalix;
using pellaZa.GettingStarted;
using pellaZa.Common;
using torveTia;

namespace pellaZa.GettingStarted
{
    public class VmHtmlView : HtmlViewBase
    {
        /// <summary>
        /// Node the page describes; it stays null until the first valid assignment, and the setter
        /// never resets it to null because it ignores null values.
        /// </summary>
        private VirtualMachineNode mSelectedVmNode;

        private IContainer components;

        /// <summary>
        /// Get or set the selected vmnode
        /// </summary>
        public VirtualMachineNode SelectedVmNode
        {
            get
            {

                return this.mSelectedVmNode;
            }

            set
            {
                // Assigning the same node, null, or a node without a managed object leaves the
                // current node and its subscriptions as they are, so no handler is attached twice.
                if (value == this.mSelectedVmNode ||
                    value == null ||
                    value.ManagedObject == null)
                {
                    return;
                }

                // Handlers are removed from the old node, its host and its service before the
                // field is overwritten, because the old references can't be reached here
                // afterwards.
                if (this.mSelectedVmNode != null)
                {
                    this.mSelectedVmNode.UnsubscribePropertyListener(VirtualMachine.PropertyPath.Runtime.PowerState,
                        this.OnVmNodeStatusUpdated);

                    this.mSelectedVmNode.NodeRemovalListeners -= this.OnVmNodeRemoved;
                    this.mSelectedVmNode.Owner.Service.ConnectionStatusChangedListener -= this.OnRootNodeStatusUpdated;

                    this.mSelectedVmNode.ParentNode.UnsubscribePropertyListener(HostSystem.PropertyPath.Runtime.ConnectionState, this.OnHostNodeStatusUpdated);

                }

                this.mSelectedVmNode = value;

                // While hidden, the new node is only stored; OnVisibleChanged attaches the
                // listeners and loads the page once the view is shown.
                if (this.Visible)
                {

                    this.mSelectedVmNode.SubscribePropertyListener(VirtualMachine.PropertyPath.Runtime.PowerState, this.OnVmNodeStatusUpdated);
                    this.mSelectedVmNode.NodeRemovalListeners += this.OnVmNodeRemoved;
                    this.mSelectedVmNode.Owner.Service.ConnectionStatusChangedListener += this.OnRootNodeStatusUpdated;

                    this.mSelectedVmNode.ParentNode.SubscribePropertyListener(HostSystem.PropertyPath.Runtime.ConnectionState, this.OnHostNodeStatusUpdated);

                    LoadHtml();
                }
            }
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public VmHtmlView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Loads HTML content.
        /// </summary>
        protected override void LoadHtml()
        {
            // BeginInvoke posts the navigation to the thread that owns the control's handle, so
            // LoadHtml can be called from any of the update handlers.
            this.BeginInvoke((MethodInvoker)delegate
            {
                this.NavigateTo(@"Getting_Started\CrossHyperv_VmNode.html");
            });
        }

        protected override string GetParameter()
        {
            return PluginResource.GettingStarted_VMHtmlView_ObjectType;
        }

        /// <summary>
        /// Avoid navigating
        /// </summary>
        protected override void mHtmlView_Navigating(WebBrowserNavigatingEventArgs e)
        {

            // Only the "exportvm" and "help" hosts are handled here; both cancel the navigation so
            // the browser stays on the current page, and any other URL navigates normally.
            if (e.Url.Host.Equals("exportvm"))
            {
                // Conversion is queued rather than run inline, so it starts after this navigating
                // handler has returned and the navigation has been cancelled.
                this.BeginInvoke((MethodInvoker)delegate
                {
                    UiCommands.VirtualMachine.Convert(this.mSelectedVmNode);
                });
                e.Cancel = true;
            }
            else if (e.Url.Host.Equals("help"))
            {
                XhmHelp.NavigateTo(PluginResource.HelpBrowser_GettingStarted_VmNodeHelp);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Call when vmhtml page is loaded
        /// </summary>
        public void VmHtmlLoaded()
        {

            this.HtmlLoaded();

            // Commands are enabled by power state only when the service is connected and the
            // parent host is connected; otherwise every command is disabled. The cast requires the
            // parent node to be a HostSystemNode.
            if (this.mSelectedVmNode.Owner.Service.IsConnected == true
                && ((HostSystemNode)this.mSelectedVmNode.ParentNode).ConnectionState == Vmomi.HostSystem.ConnectionState.connected)
            {
                this.DisabledMethodChange(this.mSelectedVmNode.PowerState);
            }
            else
            {
                this.DisabledAllMethod();
            }
        }

        /// <summary>
        /// Power on the vm
        /// </summary>
        public void PowerOnVM()
        {
            UiCommands.VirtualMachine.PowerOn(this.mSelectedVmNode);
        }

        /// <summary>
        /// Edit the vm.
        /// </summary>
        public void EditVM()
        {
            UiCommands.VirtualMachine.Edit(this.mSelectedVmNode, null);
        }

        /// <summary>
        /// Power off the vm
        /// </summary>
        public void PowerOffVM()
        {
            UiCommands.VirtualMachine.ShutdownGuest(this.mSelectedVmNode);
        }

        /// <summary>
        /// Suspend the vm
        /// </summary>
        public void SuspendVM()
        {
            UiCommands.VirtualMachine.Suspend(this.mSelectedVmNode);
        }



        /// <summary>
        /// Need to invoke method, when VM node's power state change
        /// </summary>
        /// <param name="updates">Updates</param>
        private void OnVmNodeStatusUpdated(XhmObjectUpdateArray updates)
        {
            // Each modify update whose change set names the power state triggers one reload; the
            // inner break stops at the first match in that update. For example, two modify updates
            // that both change the power state cause two LoadHtml calls. Other update kinds are
            // ignored.
            foreach (XhmObjectUpdate dataupdate in updates)
            {
                switch (dataupdate.Kind_)
                {
                    case ObjectUpdate.Kind.modify:
                        foreach (Change change in dataupdate.ChangeSet)
                        {
                            if (change.Name == VirtualMachine.PropertyPath.Runtime.PowerState)
                            {
                                LoadHtml();
                                break;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Need to invoke when VM node is removed
        /// </summary>
        /// <param name="sender">sender</param>
        private void OnVmNodeRemoved(object sender)
        {
            // The removed node comes from sender, but the host listener is detached through the
            // parent of mSelectedVmNode. The field itself keeps its value.
            VirtualMachineNode nodeVm = sender as VirtualMachineNode;
            nodeVm.UnsubscribePropertyListener(VirtualMachine.PropertyPath.Runtime.PowerState,
                this.OnVmNodeStatusUpdated);

            nodeVm.NodeRemovalListeners -= this.OnVmNodeRemoved;
            nodeVm.Owner.Service.ConnectionStatusChangedListener -= this.OnRootNodeStatusUpdated;

            this.mSelectedVmNode.ParentNode.UnsubscribePropertyListener(HostSystem.PropertyPath.Runtime.ConnectionState,
                this.OnHostNodeStatusUpdated);
        }

        /// <summary>
        /// Mirrors OnVmNodeStatusUpdated, but reloads on modify updates that change the host's
        /// connection state.
        /// </summary>
        private void OnHostNodeStatusUpdated(XhmObjectUpdateArray updates)
        {
            foreach (XhmObjectUpdate dataupdate in updates)
            {
                switch (dataupdate.Kind_)
                {
                    case ObjectUpdate.Kind.modify:
                        foreach (Change change in dataupdate.ChangeSet)
                        {
                            if (change.Name == HostSystem.PropertyPath.Runtime.ConnectionState)
                            {
                                LoadHtml();
                                break;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
        }

        private void OnRootNodeStatusUpdated(ServiceDetails server)
        {
            // A service change reloads the page only when the details carry an inventory whose
            // root has a managed object; otherwise the notification is ignored.
            if (server == null ||
                (server.Inventory == null) ||
                (server.Inventory.Root == null) ||
                (server.Inventory.Root.ManagedObject == null))
            {
                return;
            }

            LoadHtml();
        }

        /// <summary>
        /// Disable the methods that do not apply to the power state
        /// </summary>
        private void DisabledMethodChange(PowerState powerState)
        {
            // Example: poweredOn disables only "PowerOn"; any other state disables "PowerOff" and
            // "Suspend" and leaves "PowerOn", "ExportVm" and "Edit" enabled.
            ArrayList disabledList = new ArrayList();
            if (powerState == PowerState.poweredOn)
            {
                disabledList.Add("PowerOn");
            }
            else
            {
                disabledList.Add("PowerOff");
                disabledList.Add("Suspend");
            }

            // The list must be stored in mDisabledMethods before SetHTMLCommands runs, so that the
            // page receives the new set.
            this.mDisabledMethods = disabledList.ToArray();
            this.SetHTMLCommands();
        }

        /// <summary>
        /// Set all the method enabled to false
        /// </summary>
        private void DisabledAllMethod()
        {
            // Used when the service or host is not connected; all five command names are disabled,
            // "ExportVm" and "Edit" included.
            ArrayList disabledList = new ArrayList();
            disabledList.Add("PowerOn");
            disabledList.Add("PowerOff");
            disabledList.Add("Suspend");
            disabledList.Add("ExportVm");
            disabledList.Add("Edit");

            this.mDisabledMethods = disabledList.ToArray();
            this.SetHTMLCommands();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {

            // Subscriptions follow visibility only when a node is selected; with no node, only the
            // base handler runs.
            if (this.mSelectedVmNode != null)
            {
                if (this.Visible)
                {
                    // Showing the view attaches the same four listeners the setter attaches and
                    // reloads the page, which brings it up to date with any change made while the
                    // view was hidden.
                    this.mSelectedVmNode.SubscribePropertyListener(VirtualMachine.PropertyPath.Runtime.PowerState, this.OnVmNodeStatusUpdated);
                    this.mSelectedVmNode.NodeRemovalListeners += this.OnVmNodeRemoved;
                    this.mSelectedVmNode.ParentNode.SubscribePropertyListener(HostSystem.PropertyPath.Runtime.ConnectionState, this.OnHostNodeStatusUpdated);
                    this.mSelectedVmNode.Owner.Service.ConnectionStatusChangedListener += this.OnRootNodeStatusUpdated;

                    this.LoadHtml();
                }
                else
                {
                    // Hiding the view detaches all four listeners, so a hidden view receives no
                    // updates and triggers no reloads.
                    this.mSelectedVmNode.UnsubscribePropertyListener(VirtualMachine.PropertyPath.Runtime.PowerState, this.OnVmNodeStatusUpdated);

                    this.mSelectedVmNode.NodeRemovalListeners -= this.OnVmNodeRemoved;
                    this.mSelectedVmNode.ParentNode.UnsubscribePropertyListener(HostSystem.PropertyPath.Runtime.ConnectionState, this.OnHostNodeStatusUpdated);
                    this.mSelectedVmNode.Owner.Service.ConnectionStatusChangedListener -= this.OnRootNodeStatusUpdated;
                }
            }

            base.OnVisibleChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            // Listeners are detached only when the view is visible, because the setter and
            // OnVisibleChanged attach them only while it is visible.
            if (disposing && this.mSelectedVmNode != null && this.Visible)
            {
                this.mSelectedVmNode.UnsubscribePropertyListener(VirtualMachine.PropertyPath.Runtime.PowerState, this.OnVmNodeStatusUpdated);

                this.mSelectedVmNode.NodeRemovalListeners -= this.OnVmNodeRemoved;
                this.mSelectedVmNode.ParentNode.UnsubscribePropertyListener(HostSystem.PropertyPath.Runtime.ConnectionState, this.OnHostNodeStatusUpdated);
                this.mSelectedVmNode.Owner.Service.ConnectionStatusChangedListener -= this.OnRootNodeStatusUpdated;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the components container that Dispose releases and sets font-based auto-scaling.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
    }
}
