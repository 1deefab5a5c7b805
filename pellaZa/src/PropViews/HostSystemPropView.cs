/*
 * Shows a tabbed property view for a selected host node. Assigning SelectedHost checks that the
 * node is usable, builds six tabs the first time, hands the node to the views and then decides
 * whether the getting-started tab shows. An unusable or null node tears the tabs down and clears
 * mInitialized, so the next usable node rebuilds them. AddTabButtons has to run before
 * UpdateTabsData and ShowOrHideGSTab can find any views to work on.
 */
using System;
using System.Windows.Forms;

using EvteTo.CustomControls;
using VpxClientCommon;
using EvteTo.Vim;

using torveTia;
using pellaZa.HostConfig;
using pellaZa.GettingStarted;

namespace pellaZa.PropViews
{
    internal class HostSystemPropView
    : PropViewBase
    {
        /// <summary>
        /// Holds whatever was last assigned, null or unusable nodes included; it is stored before
        /// validation, so the getter returns the latest assignment even after the tabs were
        /// removed.
        /// </summary>
        private HostSystemNode mSelectedHost = null;
        /// <summary>
        /// True while the tab buttons and views exist; it stops AddTabButtons from running twice
        /// and RemoveTabButtons from running with nothing to remove.
        /// </summary>
        private bool mInitialized = false;

        private HostSummary mHostSummayView = null;
        private pellaZa.HostConfig.HostConfig mHostConfigView = null;
        private VMList mVmListView = null;
        /// <summary>
        /// Kept with mGSTabBtn so ShowOrHideGSTab can test whether the getting-started view is
        /// still in Views and then disable its button.
        /// </summary>
        private HostHtmlView mHostGettingStartedView = null;

        private ButtonEx mGSTabBtn = null;

        public HostSystemPropView()
        {
            InitializeComponent();
        }

        public HostSystemNode SelectedHost
        {
            get
            {
                return mSelectedHost;
            }
            set
            {
                mSelectedHost = value;
                // A node is usable only with an owner that has a service, a managed object and a
                // parent node; if any piece is missing, the view switches off instead of passing a
                // half-built node to the tabs.
                if (mSelectedHost == null
                    || mSelectedHost.Owner == null
                    || mSelectedHost.Owner.Service == null
                    || mSelectedHost.ManagedObject == null
                    || mSelectedHost.ParentNode == null)
                {
                    if (mInitialized == true)
                    {
                        // the property view should switch off
                        RemoveTabButtons();
                        mInitialized = false;
                    }
                    return;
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

        #region Add and Remove Views
        private void AddTabButtons()
        {
            // add the getting started view
            mGSTabBtn = AddTabButton(PluginResource.HostPropView_AddTabs_GettingStarted,
                ViewID.GettingStartedView, typeof(HostHtmlView));
            // The as cast yields null if AddView returns some other type; this cached view is read
            // only by ShowOrHideGSTab.
            mHostGettingStartedView = AddView(ViewID.GettingStartedView,
                new ViewConstructorProp(typeof(HostHtmlView))) as HostHtmlView;

            // add summary view
            ViewEx ve = null;
            AddTabButton(PluginResource.HostPropView_AddTabs_Summary,
                ViewID.SummaryView, typeof(HostSummary));
            // ve is reused for each AddView result; only the summary, virtual machine list and
            // configuration results are kept in fields, while the tasks-and-events and permissions
            // views are reached later through Views.
            ve = AddView(ViewID.SummaryView,
                new ViewConstructorProp(typeof(HostSummary)));
            mHostSummayView = ve as HostSummary;

            // add vmlist view
            AddTabButton(PluginResource.HostPropView_AddTabs_VirtualMachines,
                ViewID.VmListView, typeof(VMList));
            ve = AddView(ViewID.VmListView,
                new ViewConstructorProp(typeof(VMList)));
            mVmListView = ve as VMList;

            // configuration view
            AddTabButton(PluginResource.HostPropView_AddTabs_Configuration,
                ViewID.ConfigView, typeof(pellaZa.HostConfig.HostConfig));
            ve = AddView(ViewID.ConfigView,
                new ViewConstructorProp(typeof(pellaZa.HostConfig.HostConfig)));
            mHostConfigView = ve as pellaZa.HostConfig.HostConfig;

            // tasks & events view
            AddTabButton(PluginResource.HostPropView_AddTabs_TasksEvents,
                ViewID.TasksEventsView, typeof(TasksEventsView));
            ve = AddView(ViewID.TasksEventsView,
                new ViewConstructorProp(typeof(TasksEventsView)));

            // permissions view
            AddTabButton(PluginResource.HostPropView_AddTabs_Permissions,
                ViewID.AclView, typeof(pellaZa.Permissions.AclView));
            ve = AddView(ViewID.AclView,
                new ViewConstructorProp(typeof(pellaZa.Permissions.AclView)));

            // Runs once, after all six buttons exist, so the arrangement covers the whole set.
            DoAutoArrangeButtons();
        }

        private void RemoveTabButtons()
        {
            // Suspending layout lets the six removals be laid out once on ResumeLayout rather than
            // after each tab.
            SuspendLayout();

            RemoveTab(PluginResource.HostPropView_AddTabs_GettingStarted);
            RemoveTab(PluginResource.HostPropView_AddTabs_Summary);
            RemoveTab(PluginResource.HostPropView_AddTabs_Configuration);
            RemoveTab(PluginResource.HostPropView_AddTabs_VirtualMachines);
            RemoveTab(PluginResource.HostPropView_AddTabs_TasksEvents);
            RemoveTab(PluginResource.HostPropView_AddTabs_Permissions);

            ResumeLayout();
        }
        #endregion

        private void UpdateTabsData()
        {
            // A type check on each view picks the property that takes the node; a view matching no
            // branch is left untouched.
            foreach (ViewEx view in Views)
            {
                if (view is HostSummary)
                {
                    (view as HostSummary).SelectedHost = mSelectedHost;
                }
                else if (view is pellaZa.HostConfig.HostConfig)
                {
                    (view as pellaZa.HostConfig.HostConfig).SelectedHostNode = mSelectedHost;
                }
                else if (view is VMList)
                {
                    (view as VMList).SelectedNode = mSelectedHost;
                }
                else if (view is HostHtmlView)
                {
                    (view as HostHtmlView).SelectedHostNode = mSelectedHost;
                }
                else if (view is TasksEventsView)
                {
                    (view as TasksEventsView).SelectNode = mSelectedHost;
                }
                else if (view is pellaZa.Permissions.AclView)
                {
                    // the AclView is subscribed by TreeNode automatically
                }
                else if (view is RemoteConsoleView)
                {
                    (view as RemoteConsoleView).SelectedNode = mSelectedHost;
                }
            }
        }

        private void ShowOrHideGSTab()
        {
            // When the registry disables the tab, the button is disabled only if the cached
            // getting-started view is still among Views. Otherwise PutTabBack runs on every usable
            // selection. Both paths end by resetting the buttons.
            if (TabDisabledInRegistry(PluginResource.HostPropView_AddTabs_GettingStarted))
            {
                if (Views.Contains(mHostGettingStartedView))
                {
                    DisableTab(mGSTabBtn);
                    ResetButtons();
                }
            }
            else
            {
                PutTabBack(PluginResource.HostPropView_AddTabs_GettingStarted);
                ResetButtons();
            }
        }

        /// <summary>
        /// ResumeLayout(false) resumes layout without forcing an immediate pass, since only the
        /// control name is set here.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            Name = "HostSystemPropView";
            ResumeLayout(false);
        }
    }
}
