/*
 * Shows a getting-started HTML page for the selected root node and turns its exportvm, addhost and
 * help links into commands. A single service connection-status listener is attached while the view
 * is visible with a root selected. That listener is removed on hide, on reselection and on
 * disposal. Each status change reloads the page. After the page loads, RootHtmlLoaded disables
 * AddHost and ExportVM when the service is not connected.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using VirtualInfrastructure;
using torveTia;
using pellaZa.Common;
using VmomiSupport.MetaTypes;

namespace pellaZa.GettingStarted
{
    public class RootHtmlView : HtmlViewBase
    {
        /// <summary>
        /// Root whose page is shown; the setter never replaces it with null.
        /// </summary>
        private RootNode mSelectedRootNode;
        private System.ComponentModel.IContainer components;
        public RootNode SelectedRootNode
        {
            get { return mSelectedRootNode; }
            set
            {
                // Values equal to the current node, null values, and values without a
                // ManagedObject are ignored.
                if (value != SelectedRootNode && null != value && null != value.ManagedObject)
                {
                    if (null != mSelectedRootNode)
                    {
                        mSelectedRootNode.Owner.Service.ConnectionStatusChangedListener -= OnRootNodeStatusUpdated;
                    }
                    mSelectedRootNode = value;
                    // When hidden, subscribing and loading wait for OnVisibleChanged.
                    if (Visible)
                    {
                        mSelectedRootNode.Owner.Service.ConnectionStatusChangedListener += OnRootNodeStatusUpdated;
                        LoadHtml();
                    }
                }
            }
        }

        public RootHtmlView()
        {
            InitializeComponent();
        }

        protected override void LoadHtml()
        {
            // Reading Handle creates the window handle if it does not exist yet, which BeginInvoke
            // needs before it can post the navigation.
            IntPtr handle = Handle;
            BeginInvoke((MethodInvoker)delegate()
            {
                NavigateTo("Getting_Started\\CrossHyperv_RootNode.html");
            });
        }

        protected override string GetParameter()
        {
            return PluginResource.GettingStarted_RootHtmlView_ObjectType;
        }

        protected override void mHtmlView_Navigating(System.Windows.Forms.WebBrowserNavigatingEventArgs e)
        {
            if (e.Url.Host.Equals("exportvm"))
            {
                // The link is cancelled even when no root is selected, so the browser never
                // follows it; only the command is skipped.
                if (null != mSelectedRootNode)
                {
                    BeginInvoke((MethodInvoker)delegate()
                    {
                        UiCommands.Root.Convert(mSelectedRootNode);
                    });
                }
                e.Cancel = true;
            }
            else if (e.Url.Host.Equals("addhost"))
            {
                if (null != mSelectedRootNode)
                {
                    BeginInvoke((MethodInvoker)delegate()
                    {
                        UiCommands.Root.AddHost(mSelectedRootNode);
                    });
                }

                e.Cancel = true;
            }
            else if (e.Url.Host.Equals("help"))
            {
                XhmHelp.NavigateTo(PluginResource.HelpBrowser_GettingStarted_RootNodeHelp);
                e.Cancel = true;
            }
        }

        private void OnRootNodeStatusUpdated(ServiceDetails server)
        {
            // Callbacks that carry no inventory root object are ignored; any other callback
            // reloads the page.
            if (null == server || null == server.Inventory || null == server.Inventory.Root || null == server.Inventory.Root.ManagedObject)
                return;
            LoadHtml();
        }

        private void DisabledMethodChange(bool isConnected)
        {
            ArrayList disabledMethods = new ArrayList();
            // Example: IsConnected false gives AddHost and ExportVM; true gives an empty list,
            // leaving both commands enabled.
            if (!isConnected)
            {
                disabledMethods.Add("AddHost");
                disabledMethods.Add("ExportVM");
            }
            mDisabledMethods = disabledMethods.ToArray();
            SetHTMLCommands();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            if (null != mSelectedRootNode)
            {
                if (Visible)
                {
                    mSelectedRootNode.Owner.Service.ConnectionStatusChangedListener += OnRootNodeStatusUpdated;
                    LoadHtml();
                }
                else
                {
                    mSelectedRootNode.Owner.Service.ConnectionStatusChangedListener -= OnRootNodeStatusUpdated;
                }
            }

            base.OnVisibleChanged(e);
        }

        /// <summary>
        /// Runs after the page has loaded. It reads mSelectedRootNode without a null check, so a
        /// root must already be selected.
        /// </summary>
        public void RootHtmlLoaded()
        {
            HtmlLoaded();
            DisabledMethodChange(mSelectedRootNode.Owner.Service.IsConnected);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Removes the listener only when Visible, since only then was it attached.
            if (disposing && null != mSelectedRootNode && Visible)
            {
                mSelectedRootNode.Owner.Service.ConnectionStatusChangedListener -= OnRootNodeStatusUpdated;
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
