using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using EvteTo.CustomControls;
using EvteTo.Vim.Ui.Framework;
using VpxClientCommon;
using pellaZa.PropViews;
using torveTia;

namespace pellaZa
{
   /// <summary>
   /// Hosts one property page at a time for the node selected in the associated nav view, keeping
   /// every page it builds so that a later selection of the same node type reuses it.
   /// </summary>
   internal class PropViewContainer : ViewData
   {
      private PropViewBase m_view;
      private InventoryTreeNode mCurrSelectedNode;
      private NavView mAssociatedNavView;
      /// <summary>
      /// One instance per page type, since lookup matches on the exact runtime type; the value
      /// records when the page was last handed out.
      /// </summary>
      private Dictionary<PropViewBase, RecycleableViewInfo> mRecycleableViews
         = new Dictionary<PropViewBase, RecycleableViewInfo>(3);
      /// <summary>
      /// Remembers which tab each managed object was last showing, so returning to it reopens that
      /// tab instead of the default.
      /// </summary>
      private Dictionary<VirtualInfrastructure.ManagedObject, ViewID> mActiveViewIDs
         = new Dictionary<VirtualInfrastructure.ManagedObject, ViewID>();
      public PropViewContainer()
      {
         this.InitializeComponent();
      }

      public NavView AssociatedNavView
      {
         get { return mAssociatedNavView; }
         // Unhooks both handlers from the old nav view before hooking the new one, so reassigning
         // never leaves a second subscription firing twice per selection.
         set
         {
            if(mAssociatedNavView != null)
            {
               mAssociatedNavView.SelectionChanged -=
                  new SelectionChangedEventHandler(OnSelectionChanged);
               mAssociatedNavView.SelectionChanged -=
                  new SelectionChangedEventHandler(MenuItemManager.OnInventoryNodeSelectedChange);
            }
            mAssociatedNavView = value;
            if(mAssociatedNavView != null)
            {
               mAssociatedNavView.SelectionChanged +=
                  new SelectionChangedEventHandler(OnSelectionChanged);
               mAssociatedNavView.SelectionChanged +=
                  new SelectionChangedEventHandler(MenuItemManager.OnInventoryNodeSelectedChange);
            }
         }
      }
      private void OnSelectionChanged(NavView sender)
      {
         OnSelectionChanged(sender, false);
      }

      /// <summary>
      /// Re-runs selection handling for the current node even when it has not changed, so pages
      /// rebuild against a fresh context.
      /// </summary>
      public void RefreshView()
      {
         OnSelectionChanged(mAssociatedNavView, true);
      }
 
      /// <summary>
      /// With force false, selecting the node already shown does nothing; a null selection is
      /// always ignored.
      /// </summary>
      private void OnSelectionChanged(NavView sender, bool force)
      {
         //get the info from the inventory tree node, and show the right dialog...
         InventoryTreeNode node = sender.SelectedInventoryNode;
         if(node == null || (!force && mCurrSelectedNode == node))
         {
            return;
         }
         // The tab of the outgoing page is saved under the previous node before mCurrSelectedNode
         // is overwritten below, so this must stay ahead of the assignment.
         if(m_view != null && m_view.Views.Count > 0)
         {
            mActiveViewIDs[mCurrSelectedNode.ManagedObject] = m_view.GetActiveView().ViewID;
         }
         mCurrSelectedNode = node;
         // The context is rebuilt for the new object before SetObject and the page setup, which
         // read it.
         mVimContext = Common.VimCtxUtils.Build(node.ManagedObject);

         // Set it as the context for any PropView that may be viewing it
         SetObject(node.ManagedObject);

         // Fire a call which notifies each PropViewer that we have a new InventoryNode.
         OnNewInventoryNode(mCurrSelectedNode);

        // Runs after the page has been swapped, so the context reaches the page that is now a
        // child.
        base.SetContextOnChildren();

         // Runs again after setup, since the header of the page kept from the previous step may
         // differ from the one now showing.
         UpdatePropViewHeader();
      }

      #region Set up the prop view for a new node/entity

      /// <summary>
      /// When the user selects a new inventory node, this method
      /// figures out whether to display a new propview, what kind it
      /// should be, and any other setup necessary.
      /// </summary>
      /// <param name="newInventoryNode"></param>
      private void OnNewInventoryNode(InventoryTreeNode newInventoryNode)
      {
         if(newInventoryNode == null || newInventoryNode.ManagedObject == null)
         {
            return;
         }

         // The cursor is put back afterwards so a wait cursor set during page setup does not
         // outlive it.
         Cursor oldCursor = Cursor.Current;

         SetupViewForNewObject(newInventoryNode);

         Cursor.Current = oldCursor;
      }

      private void SetupViewForNewObject(InventoryTreeNode newInventoryNode)
      {
         if(newInventoryNode == null || newInventoryNode.ManagedObject == null)
         {
            return;
         }
         // Get a PropView that's capable of viewing this type of node.
         PropViewBase newView = CreateOrRecyclePropViewFor(newInventoryNode);

         // Set the PropView to display the right view
         // (via the info that we specified in PropView.Init()),
         // and make it visible.
         string viewName = newView != null ? newView.ToString() : "blank view";
         Logger.Log.Trace(string.Format("Setting up {0} for {1}", viewName, newInventoryNode.ManagedObject.ToString()));

         // A null page means the node type has no page; the previous page then stays as it was.
         if(newView != null)
         {
            // The tab is chosen before the swap because ShowNewView compares it against the tab
            // that is active on the current page.
            ViewID newViewID = GetActiveViewIDFor(newInventoryNode, newView);
            ShowNewView(newView, newViewID);

            // Hide the current view, and show the new one:
            // Because we can have many PropViews around,
            // we'll always just hide (never destroy) the old one.
            // We won't destroy one until a certain amount of time
            // has passed, and/or some collective number of PropViews
            // exist ... but not yet.  :^)
            SwitchViews(newView);

            // m_view only points at the new page after SwitchViews, so the header can be set only
            // from here.
            UpdatePropViewHeader();

            // Ok, add functionality to some of the custom views
            // that keep track of the node.
            SetupRelevantTreeNode(newInventoryNode);
         }
      }

      private void UpdatePropViewHeader()
      {
         // Set the PropView's header text...
         if(m_view != null)
         {
            m_view.HeaderText = GetPropViewHeaderTextForNode(mCurrSelectedNode);
         }
      }

      /// <summary>
      /// Based on the InventoryTreeNode the user selected,
      /// determine the right PropView to display.
      /// <remarks>
      /// If we already have a PropView of the correct type,
      /// we reuse it.
      /// </remarks>
      /// </summary>
      /// <param name="propProvider"></param>
      /// <returns></returns>
      private PropViewBase CreateOrRecyclePropViewFor(InventoryTreeNode propProvider)
      {
         //All of the specific types of PropView now derive from a base class.
         //So for most of the code, the type information is unnecessary.
         //However, we want to recycle existing PropView instances for standard entity types,
         //because of:
         // - minimal performance impact (less Forms to create up front)
         // - initialized registry-based data, which is used like a restore file
         //    - this is generally read/write
         //    - it's just our way of doing it, it's pretty hacky at the moment

         Type type = GetPropViewType(propProvider);
         // Unsupported node types get no page and nothing is created.
         if(type == null)
         {
            return null;
         }
         // Look for instances of this type
         foreach(PropViewBase viewInstance in mRecycleableViews.Keys)
         {
            // Exact type match, so a subclass of a page type would never reuse an instance of its
            // base type.
            if(viewInstance.GetType() == type)
            {
               // Found it -- because the instance is already displayed,
               // it is presumably already configured to display the right thing.

               //Update the last accessed time on the view instance, so that it
               //doesn't later get cleaned up due to being idle.
               mRecycleableViews[viewInstance].LastAccessedTime = DateTime.Now;
               return viewInstance;
            }
         }
         // Did not find it -- create & init a new instance
         PropViewBase retView = null;
         // Every page type returned by GetPropViewType needs a public parameterless constructor,
         // or ctor is null and Invoke throws.
         System.Reflection.ConstructorInfo ctor = type.GetConstructor(Type.EmptyTypes);
         retView = ctor.Invoke(null) as PropViewBase;
         // Also registers the new page in mRecycleableViews, so later selections of this type
         // reuse it.
         InitializeNewPropView(retView);
         return retView;
      }

      /// <summary>
      /// Falls back to the page's first tab when no tab was remembered, the remembered tab is not
      /// on this page, or it is the console tab and that tab is disabled in the registry.
      /// </summary>
      private ViewID GetActiveViewIDFor(
         InventoryTreeNode newInventoryNode, PropViewBase newView)
      {
         if(newInventoryNode == null || newInventoryNode.ManagedObject == null)
         {
            return ViewID.DEFAULT;
         }
         ViewID viewID = ViewID.DEFAULT;
         try
         {
            if(newView != null)
            {
               // If the inventory node has a value in our dictionary
               // of active views for each inventory node, use it.
               if(mActiveViewIDs.ContainsKey(newInventoryNode.ManagedObject))
               {
                  viewID = mActiveViewIDs[newInventoryNode.ManagedObject];
               }

               // Drawing is held off from here until ShowNewView finishes switching, which turns
               // it back on.
               newView.SetRedraw(0);

               // Figure out what viewID to show...
               bool useDefaultView = false;
               if(viewID == ViewID.DEFAULT)
               {
                  useDefaultView = true;
               }
               else
               {
                  ButtonEx btn = newView.GetButton(viewID);
                  if(btn != null)
                  {
                     //check the registry, so that we don't show the console tab if it's disabled.
                     useDefaultView = viewID == ViewID.CONSOLE
                        && newView.TabDisabledInRegistry(btn.ID);
                  }
                  else
                  {
                     //The button we are trying to show is not in the list of buttons supported by the propview.
                     useDefaultView = true;
                  }
               }
               if(useDefaultView)
               {
                  viewID = newView.GetViewID(0, 0);
               }
            }
         }
         catch(Exception ex)
         {
            Logger.Log.Trace(ex);
            // On failure the tab found so far is still returned, which may be DEFAULT.
            return viewID;
         }
         return viewID;
      }

      private void ShowNewView(PropViewBase view, ViewID viewId)
      {
         try
         {
            // Hide the current view:
            // Because we can have many PropViews around,
            // we'll always just hide (never destroy) the old one.
            // We won't destroy one until a certain amount of time
            // has passed, and/or some collective number of PropViews
            // exist ... but not yet.  :^)
            if(m_view != null)
            {
               // Hide the current ViewEx, since we're changing to a new node type
               VimView activeView = m_view.GetActiveVimView();
               Control activeViewCtrl = activeView as Control;
               if(activeViewCtrl != null)
               {
                  //hide only if either we are to replace the activePropview,
                  //or if the activeVimview is different.
                  if (m_view != view || activeView.ViewID != viewId)
                     activeViewCtrl.Hide();
               }
            }

            // Set the new view
            Control viewCtrl = view as Control;
            if(viewCtrl != null)
            {
               viewCtrl.Dock = DockStyle.Fill;
               // A reused page that is already the current one is already in Controls, so it is
               // added and shown only on a real page change.
               if(m_view != view)
               {
                  this.Controls.Add(viewCtrl);
                  view.ShowView(true);
               }
            }

            view.SetActiveVimView(viewId);

            // Show the current view
            VimView currentVimView = view.GetActiveVimView();
            if(currentVimView != null)
            {
               Control currentViewCtrl = currentVimView as Control;
               currentViewCtrl.Show();
            }
            // After we've set all show/hide states,
            // we can let redrawing happen, inform the PropView that it's being shown,
            // and tell it to redraw itself.
            if(viewCtrl != null)
            {
               // Redraw is turned back on only after every show and hide state is final, so the
               // switch paints once.
               view.DoViewShown();
               view.SetRedraw(1);
               viewCtrl.Invalidate(true); // true, include all children
               viewCtrl.Update();
            }
         }
         catch(Exception exc)
         {
            Logger.Log.Trace(exc);
         }
      }

      private void SwitchViews(PropViewBase view)
      {
         string newViewName = view != null ? ((Object)view).ToString() : "blank view";
         string oldViewName = m_view != null ? ((Object)m_view).ToString() : "old blank view";
         Logger.Log.Trace(String.Format("Replacing {0} by {1}", oldViewName, newViewName));

         // The old page is hidden and told so before it leaves Controls; it is not disposed, since
         // mRecycleableViews keeps it for reuse.
         if(m_view != null && m_view != view)
         {
            PropViewBase oldPropView = m_view;
            Control viewCtrl = m_view;
            if(viewCtrl != null)
            {
               viewCtrl.Hide();
            }
            oldPropView.DoViewHidden();
            this.Controls.Remove(viewCtrl);
            m_view = null;
         }

         if(view != null)
         {
            m_view = view;
         }
      }

      /// <summary>
      /// Because the header of the PropView is different for
      /// each node type, and we want to display information
      /// that's stored in the node, we'll provide a custom
      /// method to get it.
      /// </summary>
      /// <param name="node"></param>
      /// <returns></returns>
      private static string GetPropViewHeaderTextForNode(InventoryTreeNode node)
      {
         if(node is RootNode)
         {
            RootNode rootNode = node as RootNode;

            // A root whose service reports an error has no product info to show, so the header
            // shows only the name and address.
            if(rootNode.Owner.Service.ServiceError != null)
            {
               // Display a special title when there's an error.
               return string.Format(
                  PluginResource.PropViewContainer_RootHeaderText_Error_Params,
                  rootNode.Name,
                  Util.UrlToAddress(rootNode.Owner.Service.ExtensionUrl));
            }
            else
            {
               return string.Format(
                  PluginResource.PropViewContainer_RootHeaderText_Params,
                  rootNode.Name,
                  rootNode.ProductInfo.FullName,
                  Util.UrlToAddress(rootNode.Owner.Service.ExtensionUrl),
                  rootNode.ProductInfo.Vendor,
                  rootNode.ProductInfo.Version,
                  PluginResource.PropViewContainer_RootHeaderText_TechPreview,
                  rootNode.ProductInfo.Build);
            }
         }
         if(node is HostSystemNode)
         {
            HostSystemNode hostNode = node as HostSystemNode;
            // Shows only name and host name while product info is still null.
            string text = hostNode.Name + " " + hostNode.HostName;
            if(hostNode.ProductInfo != null)
            {
               text += ", " + hostNode.ProductInfo.FullName
                  + ", " + hostNode.ProductInfo.Vendor + ", " + hostNode.ProductInfo.Version;
            }
            return text;
         }
         if(node is VirtualMachineNode)
         {
            VirtualMachineNode vmNode = node as VirtualMachineNode;
            return vmNode.Name;
         }
         //don't display a title at all for unknown types.
         return "";
      }

      /// <summary>
      /// Points the reused page at the newly selected node; a freshly built page already got it in
      /// InitializeNewPropView.
      /// </summary>
      private void SetupRelevantTreeNode(InventoryTreeNode newNode)
      {
         if(newNode is RootNode)
         {
            RootPropView rootPropView = m_view as RootPropView;
            // Tested for null because an unreachable service gets ErrorPropView here rather than
            // RootPropView.
            if(rootPropView != null)
            {
               rootPropView.SelectedRoot = newNode as RootNode;
            }
         }
         else if(newNode is HostSystemNode)
         {
            HostSystemPropView hostPropView = m_view as HostSystemPropView;
            hostPropView.SelectedHost = newNode as HostSystemNode;
         }
         else if(newNode is VirtualMachineNode)
         {
            VirtualMachinePropView vmPropView = m_view as VirtualMachinePropView;
            vmPropView.SelectedVmNode = newNode as VirtualMachineNode;
         }
      }


      #endregion

      #region Initializing member PropView and its associated members


      /// <summary>
      /// Called when we're creating an instance of a new PropView.
      /// We call Init(), which will set up all the internal PropView
      /// views and create their respective plugins (if applicable),
      /// so that we can determine which views it should be showing,
      /// and call it's setup for new inventoryNodes ... since we've
      /// been building new PropViews (as opposed to recycling).
      /// </summary>
      /// <param name="view"></param>
      private void InitializeNewPropView(PropViewBase view)
      {
         // Initialize the PropView that we just created.
         view.Init(null, this, 0);

         // mCurrSelectedNode is already the new node at this point, because OnSelectionChanged
         // assigns it before the page is built.
         Type viewType = view.GetType();
         // More custom code for the custom views we've built.
         if(viewType == typeof(RootPropView))
         {
            (view as RootPropView).SelectedRoot = mCurrSelectedNode as RootNode;
         }
         else if(viewType == typeof(HostSystemPropView))
         {
            (view as HostSystemPropView).SelectedHost = mCurrSelectedNode as HostSystemNode;
         }
         else if(viewType == typeof(VirtualMachinePropView))
         {
            (view as VirtualMachinePropView).SelectedVmNode = mCurrSelectedNode as VirtualMachineNode;
         }

         // We want to keep track of how long this remains in the idle state, so that
         // we can later decide to clean it up.
         RecycleableViewInfo viewInfo = new RecycleableViewInfo();
         // Set when the page is built; it is refreshed each time the page is reused.
         viewInfo.LastAccessedTime = DateTime.Now;
         mRecycleableViews.Add(view, viewInfo);
      }

      private void InitializeComponent()
      {
          ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PropViewContainer));
          this.SuspendLayout();
          // 
          // PropViewContainer
          // 
          this.Name = "PropViewContainer";
          resources.ApplyResources(this, "$this");
          this.ViewType = EvteTo.CustomControls.ViewType.Default;
          this.ResumeLayout(false);

      }

      /// <summary>
      /// The choice for a root depends on its service state, so the same root can switch between
      /// the error page and the root page as connectivity changes.
      /// </summary>
      private Type GetPropViewType(InventoryTreeNode entity)
      {
         if(entity is RootNode)
         {
            if(entity.Owner.Service.ServiceError != null)
            {
               return typeof(ErrorPropView);
            }
            else
            {
               return typeof(RootPropView);
            }
         }
         else if(entity is HostSystemNode)
         {
            return typeof(HostSystemPropView);
         }
         else if(entity is VirtualMachineNode)
         {
            return typeof(VirtualMachinePropView);
         }
         else
         {
            //Unsupported node type, so there is no prop view to show.
            return null;
         }
      }

      #endregion
   }
}
