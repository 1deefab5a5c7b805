/*
 * Shows a tabbed property view for a selected virtual machine node and keeps the header text in
 * step with the machine's configured name. Assigning SelectedVmNode first detaches the name
 * listener from the previous node while the view is visible. It then validates the new node,
 * subscribes to its name property, builds four tabs on first use, pushes the node into the views
 * and settles the getting-started tab. Name changes reach OnVmNodeNameUpdated and are passed to
 * the UI thread through BeginInvoke. OnViewHidden detaches the listener when the view goes out of
 * sight.
 */
using System;

using EvteTo.CustomControls;
using VpxClientCommon;
using EvteTo.Vim;

using torveTia;

using pellaZa.GettingStarted;
using VmomiSupport.MetaTypes.Dorsalix;

namespace pellaZa.PropViews
{
    internal class VirtualMachinePropView
        : PropViewBase
    {
        #region private members

        /// <summary>
        /// Cached so ShowOrHideGSTab can check whether the getting-started view is still in Views.
        /// </summary>
        private VmHtmlView vmGettingStartedView = null;

        /// <summary>
        /// Holds the last assigned node, even an unusable one; it is also the node whose name
        /// listener this view manages and whose name the header shows.
        /// </summary>
        private VirtualMachineNode mSelectVmNode = null;
        private bool mInitialized = false;

        private ButtonEx mGSTabBtn = null;
        #endregion

        #region constructors
        public VirtualMachinePropView()
            : base()
        {
            InitializeComponent();
        }
        #endregion

        #region interface properties

        public VirtualMachineNode SelectedVmNode
        {
            get
            {
                return mSelectVmNode;
            }
            set
            {
                // The old node must be unsubscribed before the field is overwritten, because
                // afterwards no reference to it remains; while the view is hidden this step is
                // skipped, and OnViewHidden is the other place that detaches the listener.
                if (mSelectVmNode != null && Visible)
                {
                    mSelectVmNode.UnsubscribePropertyListener(VirtualMachine.PropertyPath.Config.Name,
                        OnVmNodeNameUpdated);
                }

                mSelectVmNode = value;
                // Validation comes after the old listener is handled, so an unusable new node
                // returns without any listener added by this setter.
                if (mSelectVmNode == null
                    || mSelectVmNode.Owner == null
                    || mSelectVmNode.Owner.Service == null
                    || mSelectVmNode.ManagedObject == null
                    || mSelectVmNode.ParentNode == null)
                {
                    if (mInitialized == true)
                    {
                        // the property view should switch off
                        RemoveTabButtons();
                        mInitialized = false;
                    }
                    return;
                }
                else
                {
                    // Subscription happens on every usable assignment. Setting the same node again
                    // while visible therefore unsubscribes and then resubscribes it, which still
                    // leaves a single listener.
                    mSelectVmNode.SubscribePropertyListener(VirtualMachine.PropertyPath.Config.Name,
                        OnVmNodeNameUpdated);
                }

                // prepare the property
                if (mInitialized == false)
                {
                    AddTabButtons();
                    mInitialized = true;
                }

                // update the data
                UpdateTabsData();

                // show or hide the getting started tab
                ShowOrHideGSTab();
            }
        }

        #endregion

        #region private methods

        private void AddTabButtons()
        {
            mGSTabBtn = AddTabButton(PluginResource.VmPropView_AddTabs_GettingStarted,
                ViewID.GettingStartedView, typeof(VmHtmlView));
            vmGettingStartedView = AddView(ViewID.GettingStartedView,
                new ViewConstructorProp(typeof(VmHtmlView))) as VmHtmlView;

            AddTabButton(PluginResource.VmPropView_AddTabs_Summary,
                ViewID.SummaryView, typeof(VMSummaryView));
            // The summary, tasks-and-events and permissions AddView results are not stored;
            // UpdateTabsData finds the summary and tasks views again by type in Views.
            AddView(ViewID.SummaryView, new ViewConstructorProp(typeof(VMSummaryView)));

            AddTabButton(PluginResource.VmPropView_AddTabs_TasksEvents,
                ViewID.TasksEventsView, typeof(TasksEventsView));
            AddView(ViewID.TasksEventsView,
                new ViewConstructorProp(typeof(TasksEventsView)));

            // permissions view
            AddTabButton(PluginResource.VmPropView_AddTabs_Permissions,
                ViewID.AclView, typeof(pellaZa.Permissions.AclView));
            AddView(ViewID.AclView, new ViewConstructorProp(typeof(pellaZa.Permissions.AclView)));

            DoAutoArrangeButtons();
        }

        private void RemoveTabButtons()
        {
            // The four removals are laid out once when ResumeLayout runs.
            SuspendLayout();

            RemoveTab(PluginResource.VmPropView_AddTabs_GettingStarted);
            RemoveTab(PluginResource.VmPropView_AddTabs_Summary);
            RemoveTab(PluginResource.VmPropView_AddTabs_TasksEvents);
            RemoveTab(PluginResource.VmPropView_AddTabs_Permissions);

            ResumeLayout();
        }

        private void UpdateTabsData()
        {
            // Each view type takes the node through a differently named property; a view matching
            // no branch, such as permissions, gets nothing.
            foreach (ViewEx view in Views)
            {
                if (view is VMSummaryView)
                {
                    (view as VMSummaryView).SelectVmNode = mSelectVmNode;
                }
                else if (view is VmHtmlView)
                {
                   (view as VmHtmlView).SelectedVmNode = mSelectVmNode;
                }
                else if (view is TasksEventsView)
                {
                    (view as TasksEventsView).SelectNode = mSelectVmNode;
                }
                else if (view is RemoteConsoleView)                {
                    (view as RemoteConsoleView).SelectedNode = mSelectVmNode;
                }
            }
        }

        private void ShowOrHideGSTab()
        {
            // The button is disabled only while the cached getting-started view is still in Views;
            // otherwise PutTabBack runs on each usable selection, and both paths reset the
            // buttons.
            if (TabDisabledInRegistry(PluginResource.VmPropView_AddTabs_GettingStarted))
            {
                if (Views.Contains(vmGettingStartedView))
                {
                    DisableTab(mGSTabBtn);
                    ResetButtons();
                }
            }
            else
            {
                PutTabBack(PluginResource.VmPropView_AddTabs_GettingStarted);
                ResetButtons();
            }
        }

        private void OnVmNodeNameUpdated(XhmObjectUpdateArray updates)
        {
            // One delegate is created lazily and reused for every modify update in the batch,
            // while other update kinds are ignored. For example, three modify updates queue three
            // calls of the same delegate, and each one refreshes the header.
            System.Windows.Forms.MethodInvoker mi = null;
            foreach (XhmObjectUpdate u in updates)
            {
                switch (u.Kind_)
                {
                    case Vmomi.Core.PropertyCollector.ObjectUpdate.Kind.modify:
                        if (mi == null)
                        {
                            mi = (System.Windows.Forms.MethodInvoker)delegate
                            {
                                // This runs on the UI thread and reads the node's name when it
                                // runs, so it shows the latest name, not the one from the update;
                                // a selection cleared meanwhile leaves the header alone.
                                if (mSelectVmNode != null)
                                {
                                    HeaderText = mSelectVmNode.Name;
                                }
                            };
                        }
                        // BeginInvoke queues the delegate for the control's UI thread and returns
                        // without waiting, so the listener callback does not block on the UI.
                        BeginInvoke(mi);
                        break;
                    default:
                        break;
                }
            }
        }

        public override void OnViewHidden()
        {
            base.OnViewHidden();

            // detatch the listener
            if (mSelectVmNode != null
                    && mSelectVmNode.Owner != null
                    && mSelectVmNode.Owner.Service != null
                    && mSelectVmNode.ManagedObject != null)
            {
                // Reached only when the node still has its owner, service and managed object, the
                // pieces the setter required before subscribing; ParentNode is not tested here.
                mSelectVmNode.UnsubscribePropertyListener(VirtualMachine.PropertyPath.Config.Name,
                    OnVmNodeNameUpdated);
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            Name = "VirtualMachinePropView";
            ResumeLayout(false);
        }
        #endregion
    }
}
