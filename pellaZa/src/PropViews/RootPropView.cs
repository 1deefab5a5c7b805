/*
 * Shows a tabbed property view for the root node. Assigning SelectedRoot validates the node,
 * builds five tabs on first use, pushes the node into the list, getting-started and
 * tasks-and-events views, and then settles whether the getting-started tab is visible. An unusable
 * node removes the tabs and clears mInitialized, so a later usable node adds them again. Unlike
 * the host and virtual machine views in this folder, its validity check does not require a parent
 * node.
 */
using System;

using EvteTo.CustomControls;
using VpxClientCommon;

using Vim = EvteTo.Vim;

using torveTia;
using pellaZa.GettingStarted;
using pellaZa.HostConfig;

namespace pellaZa.PropViews
{
    #region prop view

    internal class RootPropView
        : PropViewBase
    {
        /// <summary>
        /// Paired with mGSTabBtn so ShowOrHideGSTab can check that the getting-started view is
        /// still present before disabling its button.
        /// </summary>
        private RootHtmlView mRootGettingStartedView = null;
        private ButtonEx mGSTabBtn = null;
        private HostListView mHostListView = null;
        private VMList mVMListView;
        private TasksEventsView mTasksAndEventsView;
        /// <summary>
        /// Stores every assignment, null included, before validation, so the getter returns the
        /// last value even after the tabs were removed.
        /// </summary>
        private RootNode mSelectedRoot = null;
        /// <summary>
        /// Guards against adding the tabs twice or removing tabs that were never added.
        /// </summary>
        private bool mInitialized = false;

        #region constructor

        public RootPropView()
        {
            InitializeComponent();
        }

        #endregion

        #region interface properties

        public RootNode SelectedRoot
        {
            set
            {
                mSelectedRoot = value;
                // The root is usable only with an owner, its service and a managed object; no
                // parent node is required here.
                if (mSelectedRoot == null
                    || mSelectedRoot.Owner == null
                    || mSelectedRoot.Owner.Service == null
                    || mSelectedRoot.ManagedObject == null)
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
            get
            {
                return mSelectedRoot;
            }
        }


        #endregion

        #region private methods

        private void AddTabButtons()
        {
            // The getting-started button is kept in mGSTabBtn because ShowOrHideGSTab later
            // disables it through that reference rather than by its label.
            mGSTabBtn = AddTabButton(PluginResource.RootPropView_AddTabs_GettingStarted, 
                ViewID.GettingStartedView, typeof(RootHtmlView));

            mRootGettingStartedView = 
                AddView(ViewID.GettingStartedView, new ViewConstructorProp(typeof(RootHtmlView))) as RootHtmlView;

            AddTabButton(PluginResource.RootPropView_AddTabs_VmList, 
                ViewID.VmListView, typeof(VMList));

            mVMListView = 
                AddView(ViewID.VmListView, new ViewConstructorProp(typeof(VMList))) as VMList;

            AddTabButton(PluginResource.RootPropView_AddTabs_HostList, 
                ViewID.HostListView, typeof(HostListView));

            mHostListView = 
                AddView(ViewID.HostListView, new ViewConstructorProp(typeof(HostListView))) as HostListView;

            AddTabButton(PluginResource.RootPropView_AddTabs_TasksEvents,
                ViewID.TasksEventsView, typeof(TasksEventsView));

            mTasksAndEventsView = 
                AddView(ViewID.TasksEventsView, new ViewConstructorProp(typeof(TasksEventsView))) as TasksEventsView;
          
            // permissions view
            AddTabButton(PluginResource.RootPropView_AddTabs_Permissions,
                ViewID.AclView, typeof(pellaZa.Permissions.AclView));
            // The permissions view's result is not stored, and UpdateTabsData has no branch for
            // it, so this class never hands it a node.
            AddView(ViewID.AclView, new ViewConstructorProp(typeof(pellaZa.Permissions.AclView)));

            // Arranges the buttons once, after all five have been added.
            DoAutoArrangeButtons();
        }

        private void RemoveTabButtons()
        {
            // Layout is suspended so the five removals cause a single layout pass when
            // ResumeLayout runs.
            SuspendLayout();

            RemoveTab(PluginResource.RootPropView_AddTabs_GettingStarted);
            RemoveTab(PluginResource.RootPropView_AddTabs_VmList);
            RemoveTab(PluginResource.RootPropView_AddTabs_HostList);
            RemoveTab(PluginResource.RootPropView_AddTabs_TasksEvents);
            RemoveTab(PluginResource.RootPropView_AddTabs_Permissions);

            ResumeLayout();
        }

        private void ShowOrHideGSTab()
        {
            // A registry-disabled tab has its button disabled only while the cached view is still
            // in Views. In the other case PutTabBack runs on each usable selection. Both paths
            // then reset the buttons.
            if (TabDisabledInRegistry(PluginResource.RootPropView_AddTabs_GettingStarted))
            {
                if (Views.Contains(mRootGettingStartedView))
                {
                    DisableTab(mGSTabBtn);
                    ResetButtons();
                }
            }
            else
            {
                PutTabBack(PluginResource.RootPropView_AddTabs_GettingStarted);
                ResetButtons();
            }
        }

        private void UpdateTabsData()
        {
            foreach (ViewEx view in Views)
            {
                // The direct casts cannot fail because the is check has already matched the type;
                // a view of any other type, such as the permissions view, is skipped.
                if (view is HostListView)
                {
                    ((HostListView)view).SelectedRootNode = mSelectedRoot;
                }
                else if (view is VMList)
                {
                    ((VMList)view).SelectedNode = mSelectedRoot;
                }
                else if (view is RootHtmlView)
                {
                    (view as RootHtmlView).SelectedRootNode = mSelectedRoot;
                }
                else if (view is TasksEventsView)
                {
                    (view as TasksEventsView).SelectNode = mSelectedRoot;
                }
            }
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            Name = "RootPropView";
            ResumeLayout(false);
        }

        #endregion
    }

    #endregion
}
