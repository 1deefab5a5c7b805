// Stand-in for the host client's view classes (VpxClientCommon.ViewData, PropViewBase): a view
// gets a context (service and objects), takes its managed object from it and hands it on to the
// views inside it; a property page shows one tab view at a time under a row of tab buttons.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using EvteTo.CustomControls;
using EvteTo.Vim.Ui.Framework;
using ButtonState = EvteTo.CustomControls.ButtonState;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;

namespace VpxClientCommon
{
   public delegate void ContentChangedEventHandler(object sender, object reason);

   public delegate void ViewChangedEventHandler(object sender);

   public class ViewData : ViewEx
   {
      protected VimContext mVimContext;
      protected ManagedObject mManagedObject;
      private bool mContextSeen;
      private bool mAllowChildOverwrite = true;
      private readonly List<ViewEx> mViews = new List<ViewEx>();
      private Splitter mSplitter;
      private Logger mLog;

      public event ContentChangedEventHandler ContentChanged;
      public event ViewChangedEventHandler ViewChanged;

      public List<ViewEx> Views
      {
         get { return mViews; }
      }

      public Logger Log
      {
         get { return mLog ?? (mLog = new Logger(GetType().Name)); }
      }

      /// <summary>The splitter that sits beside this view when it is docked.</summary>
      public Splitter Splitter
      {
         get
         {
            if (mSplitter == null)
            {
               mSplitter = new Splitter();
               mSplitter.Dock = Dock == DockStyle.None ? DockStyle.Left : Dock;
            }
            return mSplitter;
         }
      }

      public ManagedObject ManagedObject
      {
         get { return mManagedObject; }
      }

      /// <summary>
      /// Setting the context takes the view's managed object from it (cleaning up after the old
      /// one and refreshing for the new one) and hands the context on to the views inside.
      /// </summary>
      public virtual VimContext VimContext
      {
         get { return mVimContext; }
         set
         {
            mVimContext = value;
            if (value != null && !mContextSeen)
            {
               mContextSeen = true;
               OnFirstVimContext();
            }
            SetObject(LookupPropertyProvider(value));
            if (mAllowChildOverwrite)
            {
               SetContextOnChildren();
            }
         }
      }

      public virtual DynamicPropertySpec VimContextSpec
      {
         get { return null; }
      }

      public virtual void OnFirstVimContext()
      {
      }

      /// <summary>The first managed object the context holds, or null.</summary>
      public ManagedObject LookupPropertyProvider(VimContext context)
      {
         if (context == null || context.Data == null)
         {
            return null;
         }
         foreach (object property in context.Data.Properties)
         {
            if (property is ManagedObject)
            {
               return (ManagedObject)property;
            }
         }
         return null;
      }

      public void SetObject(ManagedObject mo)
      {
         if (Equals(mo, mManagedObject))
         {
            return;
         }
         if (mManagedObject != null)
         {
            CleanupManagedObjectRelatedData();
         }
         mManagedObject = mo;
         if (mo != null)
         {
            RefreshManagedObjectRelatedData();
         }
      }

      protected virtual void CleanupManagedObjectRelatedData()
      {
         RemoveFilters();
      }

      protected virtual void RefreshManagedObjectRelatedData()
      {
      }

      public void AllowContextChildOverwrite(bool allow)
      {
         mAllowChildOverwrite = allow;
      }

      /// <summary>Gives this view's context to the views (and context lists) inside it.</summary>
      public void SetContextOnChildren()
      {
         SetContextOn(Controls);
      }

      private void SetContextOn(Control.ControlCollection controls)
      {
         foreach (Control child in controls)
         {
            if (child is ViewData)
            {
               ((ViewData)child).VimContext = mVimContext;
            }
            else if (child is ListViewData)
            {
               ((ListViewData)child).VimContext = mVimContext;
            }
            else
            {
               SetContextOn(child.Controls);
            }
         }
      }

      #region Property-collector filter

      private VmomiSupport.Service mFilterService;
      private VmomiSupport.UpdatesHandler mUpdatesHandler;

      /// <summary>Asks for OnUpdates (on the UI thread) whenever what the filter selects changes.</summary>
      protected void CreateFilter(Vmomi.Core.PropertyCollector.FilterSpec filter, bool partialUpdates)
      {
         if (mUpdatesHandler == null)
         {
            mUpdatesHandler = delegate(Vmomi.Core.PropertyCollector.FilterUpdateArray updates)
            {
               if (InvokeRequired)
               {
                  BeginInvoke((MethodInvoker)delegate { OnUpdates(updates); });
               }
               else
               {
                  OnUpdates(updates);
               }
            };
         }
         mFilterService = mManagedObject.Service;
         mFilterService.UpdatesManager.CreateFilter(filter, partialUpdates, mUpdatesHandler);
      }

      private void RemoveFilters()
      {
         if (mFilterService != null)
         {
            mFilterService.UpdatesManager.RemoveAssociatedFilters(mUpdatesHandler);
            mFilterService = null;
         }
      }

      protected virtual void OnUpdates(Vmomi.Core.PropertyCollector.FilterUpdateArray updates)
      {
      }

      #endregion

      #region Life cycle

      /// <summary>
      /// Places the view in its parent: one anchored to the parent's top, bottom and left is its
      /// left pane; any other fills the space left.
      /// </summary>
      public virtual void Init(Form main, Control parent, long styleEx)
      {
         StyleEx = styleEx;
         if (parent != null && Dock == DockStyle.None)
         {
            Dock = Anchor == (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left) ? DockStyle.Left : DockStyle.Fill;
         }
      }

      public virtual void PostInit()
      {
      }

      public virtual void ViewActivated()
      {
      }

      public virtual void OnViewShown()
      {
      }

      public virtual void OnViewHidden()
      {
      }

      public virtual bool ToolbarVisible()
      {
         return true;
      }

      public virtual void ShowToolbar()
      {
      }

      public virtual void ResetDockPadding()
      {
      }

      public void DoAutoArrangeControls()
      {
         PerformLayout();
      }

      protected void OnViewChanged()
      {
         if (ViewChanged != null)
         {
            ViewChanged(this);
         }
      }

      #endregion

      #region Commands

      public virtual ArrayList GetCurrSelectionObject(bool ignoreFocus)
      {
         return null;
      }

      public virtual bool DoRemove()
      {
         return false;
      }

      public virtual bool CanRemove()
      {
         return false;
      }

      public virtual void SetHitTestSizing(Win32.HitTestSizing hitTest)
      {
      }

      public virtual Control Selectable(bool ignoreCount)
      {
         return this;
      }

      /// <summary>Names the list that the view's filter works on.</summary>
      protected void CreateFilterControl(ListViewData list)
      {
         FilterableDataList = list;
      }

      #endregion

      #region Designer properties

      public bool Active { get; set; }
      public bool AutoArrangeButtons { get; set; }
      public Color BorderColor { get; set; }
      public bool BottomSeparator { get; set; }
      public Point ButtonsStartPosition { get; set; }
      public ButtonTextOptions ButtonTextOptions { get; set; }
      public bool CanHideToolbar { get; set; }
      public bool CanShowButtonsTextOptions { get; set; }
      public object Content { get; set; }
      public int ControlIndex { get; set; }
      public int DockPaddingExtend { get; set; }
      public object FilterableDataList { get; set; }
      public Control FilterControl { get; set; }
      public int GapBetweenButtons { get; set; }
      public bool HasBorder { get; set; }
      public bool InsertControl { get; set; }
      public bool LeftSeparator { get; set; }
      public object Owner { get; set; }
      public bool RightSeparator { get; set; }
      public bool Serializable { get; set; }
      public string SlidingBtnText { get; set; }
      public long StyleEx { get; set; }
      public bool TabStyleButtons { get; set; }
      public string ToolbarProp { get; set; }
      public bool TopSeparator { get; set; }
      public string Path { get; set; }

      #endregion
   }

   /// <summary>Names the view class a tab of a property page is made from.</summary>
   public class ViewConstructorProp
   {
      public ViewConstructorProp(Type type)
      {
         Type = type;
      }

      public Type Type { get; private set; }
   }

   /// <summary>
   /// A property page: a header, a row of tab buttons and the tab views under them, one shown at
   /// a time. Tabs the user closed stay closed on every page of the same kind (kept for the session by
   /// the page's type and the tab's label, as the host keeps them in its settings) until put back.
   /// </summary>
   public class PropViewBase : ViewData
   {
      private static readonly HashSet<string> sClosedTabs = new HashSet<string>();

      private readonly Label mHeader = new Label();
      private readonly FlowLayoutPanel mTabRow = new FlowLayoutPanel();
      private readonly List<ButtonEx> mButtons = new List<ButtonEx>();
      private readonly Dictionary<ButtonEx, ViewEx> mTabViews = new Dictionary<ButtonEx, ViewEx>();
      private readonly Dictionary<ViewID, ViewEx> mCreated = new Dictionary<ViewID, ViewEx>();
      private readonly HashSet<ButtonEx> mClosed = new HashSet<ButtonEx>();
      private ViewEx mActiveView;

      public PropViewBase()
      {
         mHeader.Dock = DockStyle.Top;
         mHeader.Font = new Font(mHeader.Font, FontStyle.Bold);
         mTabRow.Dock = DockStyle.Top;
         mTabRow.AutoSize = true;
         Controls.Add(mTabRow);
         Controls.Add(mHeader);
      }

      public string HeaderText
      {
         get { return mHeader.Text; }
         set { mHeader.Text = value; }
      }

      public ButtonEx AddTabButton(string text, ViewID viewId, Type viewType)
      {
         ButtonEx button = new ButtonEx();
         button.ID = text;
         button.Text = text;
         button.UseMnemonic = false;
         button.AutoSize = true;
         button.Tag = viewId;
         button.Click += delegate { SetActiveVimView((ViewID)button.Tag); };
         mButtons.Add(button);
         mTabRow.Controls.Add(button);
         return button;
      }

      /// <summary>Makes the tab's view, hidden, and links it to the tab button of the same id.</summary>
      public ViewEx AddView(ViewID viewId, ViewConstructorProp prop)
      {
         ViewEx view = (ViewEx)prop.Type.GetConstructor(Type.EmptyTypes).Invoke(null);
         view.ViewID = viewId;
         view.Dock = DockStyle.Fill;
         view.Visible = false;
         Controls.Add(view);
         view.BringToFront();
         Views.Add(view);
         mCreated[viewId] = view;
         ButtonEx button = GetButton(viewId);
         if (button != null)
         {
            mTabViews[button] = view;
         }
         ViewData data = view as ViewData;
         if (data != null)
         {
            data.Init(null, this, 0);
            if (mVimContext != null)
            {
               data.VimContext = mVimContext;
            }
         }
         return view;
      }

      private ButtonEx FindButton(string text)
      {
         return mButtons.Find(delegate(ButtonEx b) { return b.ID == text; });
      }

      public ButtonEx GetButton(ViewID viewId)
      {
         return mButtons.Find(delegate(ButtonEx b) { return !mClosed.Contains(b) && (ViewID)b.Tag == viewId; });
      }

      /// <summary>Removes the tab and its view.</summary>
      public void RemoveTab(string text)
      {
         ButtonEx button = FindButton(text);
         if (button == null)
         {
            return;
         }
         ViewEx view;
         if (mTabViews.TryGetValue(button, out view))
         {
            if (view == mActiveView)
            {
               mActiveView = null;
            }
            Views.Remove(view);
            Controls.Remove(view);
            mCreated.Remove(view.ViewID);
            mTabViews.Remove(button);
            view.Dispose();
         }
         mButtons.Remove(button);
         mClosed.Remove(button);
         mTabRow.Controls.Remove(button);
      }

      /// <summary>Closes a tab: it is hidden and stays closed until put back.</summary>
      public void DisableTab(ButtonEx button)
      {
         if (button == null)
         {
            return;
         }
         sClosedTabs.Add(ClosedKey(button.ID));
         mClosed.Add(button);
         button.Visible = false;
         ViewEx view;
         if (mTabViews.TryGetValue(button, out view))
         {
            Views.Remove(view);
            view.Visible = false;
            if (view == mActiveView)
            {
               mActiveView = null;
               ViewID first = GetViewID(0, 0);
               if (GetButton(first) != null)
               {
                  SetActiveVimView(first);
               }
            }
         }
      }

      public void DisableTab(ViewEx view)
      {
         foreach (KeyValuePair<ButtonEx, ViewEx> tab in mTabViews)
         {
            if (tab.Value == view)
            {
               DisableTab(tab.Key);
               return;
            }
         }
      }

      public void PutTabBack(string text)
      {
         sClosedTabs.Remove(ClosedKey(text));
         ButtonEx button = FindButton(text);
         ViewEx view;
         if (button == null || !mClosed.Remove(button) || !mTabViews.TryGetValue(button, out view))
         {
            return;
         }
         button.Visible = true;
         Views.Insert(Math.Min(mButtons.IndexOf(button), Views.Count), view);
      }

      public bool TabDisabledInRegistry(string text)
      {
         return sClosedTabs.Contains(ClosedKey(text));
      }

      private string ClosedKey(string text)
      {
         return GetType().FullName + "/" + text;
      }

      /// <summary>Puts the tab buttons back in the order they were added.</summary>
      public void ResetButtons()
      {
         DoAutoArrangeButtons();
      }

      public void DoAutoArrangeButtons()
      {
         for (int i = 0; i < mButtons.Count; i++)
         {
            mTabRow.Controls.SetChildIndex(mButtons[i], i);
         }
      }

      /// <summary>The view id of the n-th visible tab (row, column).</summary>
      public ViewID GetViewID(int row, int column)
      {
         int n = 0;
         foreach (ButtonEx button in mButtons)
         {
            if (!mClosed.Contains(button) && n++ == column)
            {
               return (ViewID)button.Tag;
            }
         }
         return ViewID.DEFAULT;
      }

      public ViewEx GetActiveView()
      {
         return mActiveView;
      }

      public VimView GetActiveVimView()
      {
         return mActiveView;
      }

      /// <summary>Shows the tab's view, hides the others and marks its button.</summary>
      public void SetActiveVimView(ViewID viewId)
      {
         ViewEx view;
         if (!mCreated.TryGetValue(viewId, out view) || !Views.Contains(view))
         {
            return;
         }
         if (mActiveView != null && mActiveView != view)
         {
            mActiveView.Visible = false;
            if (mActiveView is ViewData)
            {
               ((ViewData)mActiveView).OnViewHidden();
            }
         }
         foreach (ButtonEx button in mButtons)
         {
            button.State = (ViewID)button.Tag == viewId ? ButtonState.Selected : ButtonState.Enabled;
         }
         bool changed = mActiveView != view;
         mActiveView = view;
         view.Visible = true;
         if (changed && view is ViewData)
         {
            ((ViewData)view).OnViewShown();
            ((ViewData)view).ViewActivated();
         }
         OnViewChanged();
      }

      public void SetRedraw(int redraw)
      {
         if (redraw == 0)
         {
            SuspendLayout();
         }
         else
         {
            ResumeLayout(true);
         }
      }

      public void DoViewShown()
      {
         OnViewShown();
         if (mActiveView is ViewData)
         {
            ((ViewData)mActiveView).OnViewShown();
         }
      }

      public void DoViewHidden()
      {
         OnViewHidden();
         if (mActiveView is ViewData)
         {
            ((ViewData)mActiveView).OnViewHidden();
         }
      }
   }
}
