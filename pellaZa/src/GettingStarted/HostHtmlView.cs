/*
 * Shows a getting-started HTML page for a selected host node and turns link clicks in that page
 * into host commands. Selecting a host through SelectedHostNode, or the view becoming visible,
 * attaches three listeners and posts a page load. The listeners cover the host connection-state
 * property, node removal and service connection status; hiding or disposing the view removes them.
 * Connection-state and service status changes reload the page. Once the page has loaded,
 * HostHtmlLoaded decides which of the CreateVM and ExportVM commands are disabled. Links whose URL
 * host is exportvm, createvm or help are cancelled and run as commands instead.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using Vmomi.Core;
using static Vmomi.Core.PropertyCollector;
using Vmomi.Fault;
using static Vmomi.HostSystem;
using VirtualInfrastructure;
using VmomiSupport;
using torveTia;
using VmomiSupport.MetaTypes;
using pellaZa.Common;

namespace pellaZa.GettingStarted
{
    using Dorsalix = VmomiSupport.MetaTypes.Dorsalix;

    public class HostHtmlView : HtmlViewBase
    {
        /// <summary>
        /// Host whose page is shown. Listeners are attached to it only while the view is visible,
        /// and the setter never replaces it with null.
        /// </summary>
        private HostSystemNode mSelectedHostNode;
        /// <summary>
        /// Designer container created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        public HostSystemNode SelectedHostNode
        {
            get { return mSelectedHostNode; }
            set
            {
                // Re-selecting the same node, null, or a node without a ManagedObject is ignored,
                // so the current selection and its subscriptions stay as they are.
                if (value != SelectedHostNode && null != value && null != value.ManagedObject)
                {
                    // Detaches the previous node's three listeners before switching, so its
                    // callbacks no longer reach this view.
                    if (null != mSelectedHostNode)
                    {
                        mSelectedHostNode.UnsubscribePropertyListener(Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState,
                          OnHostNodeStatusUpdated);
                        mSelectedHostNode.NodeRemovalListeners -= OnHostNodeRemoved;
                        mSelectedHostNode.Owner.Service.ConnectionStatusChangedListener -= OnRootNodeStatusUpdated;
                    }
                    mSelectedHostNode = value;
                    // When hidden, only the field changes; OnVisibleChanged subscribes and loads
                    // the page once the view is shown.
                    if (Visible)
                    {
                        mSelectedHostNode.SubscribePropertyListener(Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState,
                          OnHostNodeStatusUpdated);
                        mSelectedHostNode.NodeRemovalListeners += OnHostNodeRemoved;
                        mSelectedHostNode.Owner.Service.ConnectionStatusChangedListener += OnRootNodeStatusUpdated;
                        LoadHtml();
                    }
                }
            }
        }

        public HostHtmlView()
        {
            InitializeComponent();
        }

        protected override void LoadHtml()
        {
            // Navigation is posted to the control's message loop rather than run inline, so
            // callers such as listener callbacks only queue the load.
            BeginInvoke((MethodInvoker)delegate()
            {
                NavigateTo("Getting_Started\\CrossHyperv_HostNode.html");
            });
        }

        protected override string GetParameter()
        {
            return PluginResource.GettingStarted_HostHtmlView_ObjectType;
        }

        protected override void mHtmlView_Navigating(System.Windows.Forms.WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.Host.Equals("exportvm"))
            {
                BeginInvoke((MethodInvoker)delegate()
                {
                    UiCommands.Host.Convert(mSelectedHostNode);
                });
                e.Cancel = true;
            }
            else if (e.Url.Host.Equals("createvm"))
            {
                BeginInvoke((MethodInvoker)delegate()
                {
                    UiCommands.Host.CreateVM(mSelectedHostNode);
                });
                e.Cancel = true;
            }
            else if (e.Url.Host.Equals("help"))
            {
                // Help opens directly, without being posted, and also cancels the navigation.
                XhmHelp.NavigateTo(PluginResource.HelpBrowser_GettingStarted_HostNodeHelp);
                e.Cancel = true;
            }

        }

        /// <summary>
        /// Sets the disabled commands after the base load step. With the service connected they
        /// follow the host's ConnectionState; otherwise both commands are disabled whatever the
        /// host state.
        /// </summary>
        public void HostHtmlLoaded()
        {
            HtmlLoaded();
            if (mSelectedHostNode.Owner.Service.IsConnected)
                DisabledMethodChange(mSelectedHostNode.ConnectionState);
            else
                DisabledAllMethod();
        }

        private void OnHostNodeStatusUpdated(XhmObjectUpdateArray updates)
        {
            foreach (XhmObjectUpdate update in updates)
            {
                Vmomi.Core.PropertyCollector.ObjectUpdate.Kind kind = update.Kind_;
                // Only modify updates are examined; other kinds are skipped.
                if (kind != Vmomi.Core.PropertyCollector.ObjectUpdate.Kind.modify)
                    continue;
                foreach (Change change in update.ChangeSet)
                {
                    if (change.Name == Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState)
                    {
                        LoadHtml();
                        // The break ends the scan of this update's change set only, so several
                        // matching updates in one array each post a reload.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Drops the subscriptions when the node is removed; mSelectedHostNode itself keeps its
        /// value.
        /// </summary>
        private void OnHostNodeRemoved(object sender)
        {
            HostSystemNode removedNode = sender as HostSystemNode;
            mSelectedHostNode.UnsubscribePropertyListener(Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState,
                          OnHostNodeStatusUpdated);
            removedNode.NodeRemovalListeners -= OnHostNodeRemoved;
            removedNode.Owner.Service.ConnectionStatusChangedListener -= OnRootNodeStatusUpdated;
        }

        private void OnRootNodeStatusUpdated(ServiceDetails server)
        {
            // Status callbacks that carry no inventory root object are ignored; any other callback
            // reloads the page.
            if (null == server || null == server.Inventory || null == server.Inventory.Root || null == server.Inventory.Root.ManagedObject)
                return;
            LoadHtml();
        }

        private void DisabledMethodChange(ConnectionState connectionState)
        {
            ArrayList disabledMethods = new ArrayList();
            // Example: connected gives an empty list, which enables both commands; any other state
            // gives CreateVM and ExportVM.
            if (ConnectionState.connected != connectionState)
            {
                disabledMethods.Add("CreateVM");
                disabledMethods.Add("ExportVM");
            }
            // mDisabledMethods belongs to the base class, and SetHTMLCommands is called after it
            // is replaced so the page gets the new list.
            mDisabledMethods = disabledMethods.ToArray();
            SetHTMLCommands();
        }
         
        /// <summary>
        /// Used when the service is disconnected; both commands are disabled whatever state the
        /// host is in.
        /// </summary>
        private void DisabledAllMethod()
        {
            ArrayList disabledMethods = new ArrayList();
            disabledMethods.Add("CreateVM");
            disabledMethods.Add("ExportVM");
            mDisabledMethods = disabledMethods.ToArray();
            SetHTMLCommands();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Subscriptions exist only while the view is visible with a node selected, and this
            // handler keeps them in step with visibility.
            if (null != mSelectedHostNode)
            {
                if (Visible)
                {
                    mSelectedHostNode.SubscribePropertyListener(Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState,
                          OnHostNodeStatusUpdated);
                    mSelectedHostNode.NodeRemovalListeners += OnHostNodeRemoved;
                    mSelectedHostNode.Owner.Service.ConnectionStatusChangedListener += OnRootNodeStatusUpdated;
                    LoadHtml();
                }
                else
                {
                    mSelectedHostNode.UnsubscribePropertyListener(Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState,
                          OnHostNodeStatusUpdated);
                    mSelectedHostNode.NodeRemovalListeners -= OnHostNodeRemoved;
                    mSelectedHostNode.Owner.Service.ConnectionStatusChangedListener -= OnRootNodeStatusUpdated;
                }
            }
            base.OnVisibleChanged(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Listeners are removed only when Visible, since that is the only state in which the
            // setter or OnVisibleChanged attached them.
            if (disposing && null != mSelectedHostNode && Visible)
            {
                mSelectedHostNode.UnsubscribePropertyListener(Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState,
                      OnHostNodeStatusUpdated);
                mSelectedHostNode.NodeRemovalListeners -= OnHostNodeRemoved;
                mSelectedHostNode.Owner.Service.ConnectionStatusChangedListener -= OnRootNodeStatusUpdated;
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        }
    }
}
