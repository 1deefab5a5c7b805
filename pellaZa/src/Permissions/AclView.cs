/*
 * Shows the permission entries of the current managed entity in a single filterable AclList with
 * user, role and entity columns, and lets the user edit or remove them. Commands, selection,
 * sizing and path calls are forwarded to the list. When a managed object is set, the view waits
 * until the object's XhmService is connected. It then registers a property filter on that entity
 * and each of its ancestors, so any permission change along the chain rebuilds the list. The
 * VimContext setter can swap the incoming context for one rooted at the service's extension root
 * folder.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Vmomi;
using static Vmomi.Core.PropertyCollector;
using MetaTypes = VmomiSupport.MetaTypes;
using VmomiSupport;
using VpxClientCommon;
using EvteTo.Vim.Ui.Framework;
using EvteTo.CustomControls;
using ColumnStyle = EvteTo.CustomControls.ColumnStyle;
using VirtualInfrastructure;

namespace pellaZa.Permissions
{
   /// <summary>
   /// Authorization list view
   /// </summary>
   public class AclView : ViewData
   {
      #region Fields

      /// <summary>
      /// The one child control; almost every override below forwards to it.
      /// </summary>
      private AclList aclList;
      private ColumnHeaderEx columnHeaderExUser;
      private ColumnHeaderEx columnHeaderExRole;
      private IContainer components;
      private ColumnHeaderEx columnHeaderExEntity;

      #endregion Fields

      #region Public

      public AclView()
      {
         InitializeComponent();

         // Wired after InitializeComponent because aclList is only created there.
         aclList.DoubleClick += new EventHandler(aclList_DoubleClick);

         // Only the user and role columns are offered for filtering; the entity column is left
         // out.
         ColumnHeaderCollection defaultColumns = new ColumnHeaderCollection();
         defaultColumns.Add(columnHeaderExUser);
         defaultColumns.Add(columnHeaderExRole);

         // set the fileter controls
         aclList.DefaultFilterColumns = defaultColumns;
         // These settings must come after InitializeComponent, which sets CacheFilteredItems to
         // false and DefaultFilterColumns to null.
         aclList.CacheFilteredItems = true;
         CreateFilterControl(aclList);
      }

      override public DynamicPropertySpec VimContextSpec
      {
         get
         {
            DynamicPropertySpecImpl spec = new DynamicPropertySpecImpl();
            spec.AddPropertyId(typeof(ManagedEntity));
            return spec;
         }
      }

      override public void Init(Form main, Control parent, long styleEx)
      {
      }

      #region Component Designer generated code

      private void InitializeComponent()
      {
         components = new Container();
         ComponentResourceManager resources = new ComponentResourceManager(typeof(AclView));
         aclList = new AclList();
         columnHeaderExUser = new ColumnHeaderEx();
         columnHeaderExRole = new ColumnHeaderEx();
         columnHeaderExEntity = new ColumnHeaderEx();
         SuspendLayout();
         // 
         // aclList
         // 
         aclList.AllowColumnReorder = true;
         aclList.AntiAliasedText = false;
         aclList.ApplyMultiSelectionChanges = false;
         aclList.AutoResizeVertical = false;
         aclList.AutoSizeLastCol = false;
         aclList.BackColor = Color.White;
         aclList.BorderStyle = BorderStyle.None;
         aclList.CacheFilteredItems = false;
         aclList.CanShowHeaderContextMenu = true;
         aclList.CategoryFont = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
         aclList.CenterDraw = true;
         aclList.ChangeSelectionOnRightClick = true;
         aclList.CollapseExpandColumn = null;
         aclList.Columns.AddRange(new ColumnHeader[] {
            columnHeaderExUser,
            columnHeaderExRole,
            columnHeaderExEntity});
         aclList.ColumnsEx.Add(columnHeaderExUser);
         aclList.ColumnsEx.Add(columnHeaderExRole);
         aclList.ColumnsEx.Add(columnHeaderExEntity);
         aclList.ComboBoxAutoSuggest = false;
         aclList.Content = aclList;
         aclList.DefaultFilterColumns = null;
         aclList.DefaultImageColumn = 0;
         aclList.DefaultImageColumnIndex = -1;
         aclList.DefaultInlineEditColumnIndex = -1;
         aclList.DefaultShowFiltering = false;
         aclList.DesignProp = false;
         aclList.DisplayMessage = "";
         resources.ApplyResources(aclList, "aclList");
         aclList.DoubleBuffer = true;
         aclList.DrawGrid = false;
         aclList.EnableContextMenu = true;
         aclList.EnableDelete = false;
         aclList.EnableDrag = true;
         aclList.EnableRename = true;
         aclList.EnableSetRedraw = true;
         aclList.EnableShowInView = false;
         aclList.EnableShowInViewColor = false;
         aclList.EnableSubitemSelection = false;
         aclList.EndDrag = false;
         aclList.EndTrack = false;
         aclList.EscapeEdit = false;
         aclList.Filtered = false;
         aclList.FullRowSelect = true;
         aclList.HasEmbeddedControls = false;
         aclList.HasFilterControl = false;
         aclList.HeaderColumnsWidthProp = "";
         aclList.HeaderControlHeight = 17;
         aclList.HeaderControlIntegral = 1;
         aclList.HeaderDrawStyle = HeaderDrawStyle.Default;
         aclList.InitialExpandState = true;
         aclList.InsertItems = false;
         aclList.IntegralHeight = false;
         aclList.ItemHeight = 17;
         aclList.Loading = false;
         aclList.MatrixView = false;
         aclList.MaxLengthInlineEditing = 80;
         aclList.Name = "aclList";
         aclList.Owner = null;
         aclList.Path = "";
         aclList.PropagateCheckboxStates = true;
         aclList.RawUpdatesListeners = null;
         aclList.RemoveSelectionOnClick = true;
         aclList.RemovingItems = false;
         aclList.SavePropWhenDestroyed = false;
         aclList.SavePropWhenModified = true;
         aclList.ShowLines = false;
         aclList.SortedColumnProp = "";
         aclList.SubitemSelectionIndex = -1;
         aclList.UseCompatibleStateImageBehavior = false;
         aclList.UseHeaderFont = true;
         aclList.UseInitialExpandState = true;
         aclList.View = View.Details;
         aclList.VimContext = null;
         // 
         // columnHeaderExUser
         // 
         columnHeaderExUser.AllowDuplicateText = true;
         columnHeaderExUser.AntiAliasedText = false;
         columnHeaderExUser.CanCollapseExpand = false;
         columnHeaderExUser.CanDrag = true;
         columnHeaderExUser.CanEdit = false;
         columnHeaderExUser.CanEditMultiSelect = false;
         columnHeaderExUser.CanResize = true;
         columnHeaderExUser.CanSort = true;
         columnHeaderExUser.CheckBoxImage = null;
         columnHeaderExUser.CheckBoxImageCount = 5;
         columnHeaderExUser.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
         columnHeaderExUser.CheckBoxTransparentColor = Color.Empty;
         columnHeaderExUser.CollapseExpandImage = null;
         columnHeaderExUser.CollapseExpandImageCount = 2;
         columnHeaderExUser.CollapseExpandTransparentColor = Color.Empty;
         columnHeaderExUser.ColumnDrawStyle = HeaderDrawStyle.Default;
         columnHeaderExUser.ColumnImage = ((Bitmap)(resources.GetObject("columnHeaderExUser.ColumnImage")));
         columnHeaderExUser.ColumnImageCount = 3;
         columnHeaderExUser.ColumnImageCountEx = 1;
         columnHeaderExUser.ColumnImageEx = null;
         columnHeaderExUser.ColumnStyle = ColumnStyle.Text;
         columnHeaderExUser.Custom = false;
         columnHeaderExUser.Disabled = false;
         columnHeaderExUser.HasCheckBox = false;
         columnHeaderExUser.HasMultiLineText = false;
         columnHeaderExUser.HasRadioButton = false;
         columnHeaderExUser.HdrColumnImageCount = 1;
         columnHeaderExUser.HdrImageIndex = 0;
         columnHeaderExUser.HeaderImage = null;
         columnHeaderExUser.Hidden = false;
         columnHeaderExUser.ImageOffset = 4;
         columnHeaderExUser.IntegralHeight = false;
         columnHeaderExUser.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
         columnHeaderExUser.LinkColor = Color.Blue;
         columnHeaderExUser.LinkLabel = false;
         columnHeaderExUser.RadioButtonImage = null;
         columnHeaderExUser.RadioButtonImageCount = 4;
         columnHeaderExUser.RadioButtonTransparentColor = Color.Empty;
         columnHeaderExUser.SortOrder = SortOrder.None;
         columnHeaderExUser.TagEx = null;
         resources.ApplyResources(columnHeaderExUser, "columnHeaderExUser");
         columnHeaderExUser.TextBoxType = TextBoxType.None;
         columnHeaderExUser.TextEx = "";
         columnHeaderExUser.ToolTip = null;
         columnHeaderExUser.TransparentColor = Color.Aqua;
         columnHeaderExUser.ValidateValue = false;
         columnHeaderExUser.WidthEx = 250;
         // 
         // columnHeaderExRole
         // 
         columnHeaderExRole.AllowDuplicateText = true;
         columnHeaderExRole.AntiAliasedText = false;
         columnHeaderExRole.CanCollapseExpand = false;
         columnHeaderExRole.CanDrag = true;
         columnHeaderExRole.CanEdit = false;
         columnHeaderExRole.CanEditMultiSelect = false;
         columnHeaderExRole.CanResize = true;
         columnHeaderExRole.CanSort = true;
         columnHeaderExRole.CheckBoxImage = null;
         columnHeaderExRole.CheckBoxImageCount = 5;
         columnHeaderExRole.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
         columnHeaderExRole.CheckBoxTransparentColor = Color.Empty;
         columnHeaderExRole.CollapseExpandImage = null;
         columnHeaderExRole.CollapseExpandImageCount = 2;
         columnHeaderExRole.CollapseExpandTransparentColor = Color.Empty;
         columnHeaderExRole.ColumnDrawStyle = HeaderDrawStyle.Default;
         columnHeaderExRole.ColumnImage = null;
         columnHeaderExRole.ColumnImageCount = 1;
         columnHeaderExRole.ColumnImageCountEx = 1;
         columnHeaderExRole.ColumnImageEx = null;
         columnHeaderExRole.ColumnStyle = ColumnStyle.Text;
         columnHeaderExRole.Custom = false;
         columnHeaderExRole.Disabled = false;
         columnHeaderExRole.HasCheckBox = false;
         columnHeaderExRole.HasMultiLineText = false;
         columnHeaderExRole.HasRadioButton = false;
         columnHeaderExRole.HdrColumnImageCount = 1;
         columnHeaderExRole.HdrImageIndex = 0;
         columnHeaderExRole.HeaderImage = null;
         columnHeaderExRole.Hidden = false;
         columnHeaderExRole.ImageOffset = 4;
         columnHeaderExRole.IntegralHeight = false;
         columnHeaderExRole.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
         columnHeaderExRole.LinkColor = Color.Blue;
         columnHeaderExRole.LinkLabel = false;
         columnHeaderExRole.RadioButtonImage = null;
         columnHeaderExRole.RadioButtonImageCount = 4;
         columnHeaderExRole.RadioButtonTransparentColor = Color.Empty;
         columnHeaderExRole.SortOrder = SortOrder.None;
         columnHeaderExRole.TagEx = null;
         resources.ApplyResources(columnHeaderExRole, "columnHeaderExRole");
         columnHeaderExRole.TextBoxType = TextBoxType.None;
         columnHeaderExRole.TextEx = "";
         columnHeaderExRole.ToolTip = null;
         columnHeaderExRole.TransparentColor = Color.Empty;
         columnHeaderExRole.ValidateValue = false;
         columnHeaderExRole.WidthEx = 100;
         // 
         // columnHeaderExEntity
         // 
         columnHeaderExEntity.AllowDuplicateText = true;
         columnHeaderExEntity.AntiAliasedText = false;
         columnHeaderExEntity.CanCollapseExpand = false;
         columnHeaderExEntity.CanDrag = true;
         columnHeaderExEntity.CanEdit = false;
         columnHeaderExEntity.CanEditMultiSelect = false;
         columnHeaderExEntity.CanResize = true;
         columnHeaderExEntity.CanSort = true;
         columnHeaderExEntity.CheckBoxImage = null;
         columnHeaderExEntity.CheckBoxImageCount = 5;
         columnHeaderExEntity.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
         columnHeaderExEntity.CheckBoxTransparentColor = Color.Empty;
         columnHeaderExEntity.CollapseExpandImage = null;
         columnHeaderExEntity.CollapseExpandImageCount = 2;
         columnHeaderExEntity.CollapseExpandTransparentColor = Color.Empty;
         columnHeaderExEntity.ColumnDrawStyle = HeaderDrawStyle.Default;
         columnHeaderExEntity.ColumnImage = null;
         columnHeaderExEntity.ColumnImageCount = 1;
         columnHeaderExEntity.ColumnImageCountEx = 1;
         columnHeaderExEntity.ColumnImageEx = null;
         columnHeaderExEntity.ColumnStyle = ColumnStyle.Text;
         columnHeaderExEntity.Custom = false;
         columnHeaderExEntity.Disabled = false;
         columnHeaderExEntity.HasCheckBox = false;
         columnHeaderExEntity.HasMultiLineText = false;
         columnHeaderExEntity.HasRadioButton = false;
         columnHeaderExEntity.HdrColumnImageCount = 1;
         columnHeaderExEntity.HdrImageIndex = 0;
         columnHeaderExEntity.HeaderImage = null;
         columnHeaderExEntity.Hidden = false;
         columnHeaderExEntity.ImageOffset = 4;
         columnHeaderExEntity.IntegralHeight = false;
         columnHeaderExEntity.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
         columnHeaderExEntity.LinkColor = Color.Blue;
         columnHeaderExEntity.LinkLabel = false;
         columnHeaderExEntity.RadioButtonImage = null;
         columnHeaderExEntity.RadioButtonImageCount = 4;
         columnHeaderExEntity.RadioButtonTransparentColor = Color.Empty;
         columnHeaderExEntity.SortOrder = SortOrder.None;
         columnHeaderExEntity.TagEx = null;
         resources.ApplyResources(columnHeaderExEntity, "columnHeaderExEntity");
         columnHeaderExEntity.TextBoxType = TextBoxType.None;
         columnHeaderExEntity.TextEx = "";
         columnHeaderExEntity.ToolTip = null;
         columnHeaderExEntity.TransparentColor = Color.Empty;
         columnHeaderExEntity.ValidateValue = false;
         columnHeaderExEntity.WidthEx = 100;
         // 
         // AclView
         // 
         BackColor = Color.White;
         Controls.Add(aclList);
         Name = "AclView";
         resources.ApplyResources(this, "$this");
         ViewID = ViewID.AclView;
         ViewType = ViewType.Default;
         ResumeLayout(false);
      }

      #endregion Component Designer generated code


      /// <summary>
      /// Trigger ACL editting
      /// </summary>
      /// <returns>
      /// Return true if changes has been applied; Otherwise, return false.
      /// </returns>
      public bool EditAcl()
      {
         // Returns false without opening any editor if the list's object is not a ManagedEntity or
         // the user lacks ModifyPermissions on it.
         ManagedEntity mo = aclList.ManagedObject as ManagedEntity;
         if (mo == null ||
             !Hacks.CheckPrivilegeOnEntity(mo, PrivilegeIds.Authorization.ModifyPermissions))
         {
            return false;
         }
         return AuthorizationUI.EditAcl(mo, aclList.GetSelection());
      }

      #endregion Public

      #region Properties

      /// <summary>
      /// Declared with new, so code holding a base-class reference reads the base Path, not the
      /// list's.
      /// </summary>
      public new string Path
      {
         set
         {
            aclList.Path = value;
         }

         get
         {
            return aclList.Path;
         }
      }

      #endregion Properties

      #region Command Handling

      public override ArrayList GetCurrSelectionObject(bool ignoreFocus)
      {
         // Commands see a selection only while the list has focus, unless the caller passes
         // ignoreFocus.
         if (!ignoreFocus && !aclList.Focused)
         {
            return null;
         }
         return aclList.GetSelection();
      }

      public override void ViewActivated()
      {
         base.ViewActivated();
         aclList.Select();
      }

      public override bool DoRemove()
      {
         return aclList.DoDelete();
      }

      public override bool CanRemove()
      {
         return aclList.CanRemove();
      }

      private void aclList_DoubleClick(object sender, EventArgs e)
      {
         // Opens the editor only for exactly one selected row; double-clicks with several rows
         // selected are ignored.
         if (aclList.SelectedItems.Count == 1)
         {
            EditAcl();
         }
      }

      #endregion Command Handling

      #region Sizing

      override public void SetHitTestSizing(Win32.HitTestSizing hitTest)
      {
         aclList.SetHitTestSizing(hitTest);
      }

      #endregion

      #region Select Managed Entities

      override public Control Selectable(bool ignoreCount)
      {
         // Returns null for an empty list unless ignoreCount is set.
         return (ignoreCount || aclList.Items.Count > 0) ? aclList : null;
      }

      #endregion

      #region List Event Handlers

      protected override void RefreshManagedObjectRelatedData()
      {
         // Either path ends in SetupListenersForInheritedPermissions. If the service is offline,
         // setup waits for the status event; if it is online, the handler runs now.
         torveTia.ServiceDetails service = XhmService;
         if (!service.IsConnected)
         {
            service.ConnectionStatusChangedListener += new NotifyHandler<torveTia.ServiceDetails>(svc_ConnectionStatusChangedListener);
         }
         else
         {
            svc_ConnectionStatusChangedListener(service);
         }
         base.RefreshManagedObjectRelatedData();
      }

      void svc_ConnectionStatusChangedListener(torveTia.ServiceDetails args)
      {
         torveTia.ServiceDetails service = XhmService;
         if (service.IsConnected)
         {
            // Unsubscribes before building the filter so that a later status change does not
            // register a second filter; when called directly, the removal is a no-op.
            service.ConnectionStatusChangedListener -= new NotifyHandler<torveTia.ServiceDetails>(svc_ConnectionStatusChangedListener);
            SetupListenersForInheritedPermissions(mManagedObject);
         }
      }

      protected override void OnUpdates(Vmomi.Core.PropertyCollector.FilterUpdateArray fUpdates)
      {
         // Update contents are not inspected; any permission change on the entity or an ancestor
         // reloads the whole list.
         aclList.DoRefresh();
      }

      #endregion List Event Handlers

      #region Cleanup

      /// <summary> 
      /// Clean up any resources being used.
      /// </summary>
      protected override void CleanupManagedObjectRelatedData()
      {
         // Also covers the case where the connection never came up and the handler is still
         // subscribed.
         XhmService.ConnectionStatusChangedListener -= new NotifyHandler<torveTia.ServiceDetails>(svc_ConnectionStatusChangedListener);
         base.CleanupManagedObjectRelatedData();
      }

      /// <summary>
      /// Listen the current mo also the parents recursively
      /// </summary>
      private void SetupListenersForInheritedPermissions(ManagedObject mo)
      {
         // Starts at mo and follows Parent repeatedly, collecting Permission from each entity
         // reached; e.g. a VM, its folder, its datacenter and the root folder are all watched.
         FilterSpec filter = FilterSpec.NewInstance();

         ObjectSpec objSpec;
         TraversalSpec tSpec = TraversalSpec.NewInstance();
         tSpec.Type = typeof(ManagedEntity);
         tSpec.Path = MetaTypes.Vmomi.ManagedEntity.PropertyPath.Parent;
         // The selection spec below reuses this name, which makes the traversal recurse up the
         // parent chain.
         tSpec.Name = "entity";

         SelectionSpec sSpec = SelectionSpec.NewInstance();
         sSpec.Name = tSpec.Name;
         tSpec.SelectSet.Append(sSpec);

         objSpec = ObjectSpec.NewInstance();
         objSpec.Obj = mo;
         objSpec.SelectSet.Append(tSpec);
         filter.ObjectSet.Append(objSpec);

         PropertySpec propSpec = PropertySpec.NewInstance();
         propSpec.Type = typeof(ManagedEntity);
         propSpec.PathSet.Append(MetaTypes.Vmomi.ManagedEntity.PropertyPath.Permission);
         filter.PropSet.Append(propSpec);
         CreateFilter(filter, true /*partialUpdate*/);
      }

      #endregion CleanupSubItems

      #region Overrides

      private torveTia.ServiceDetails XhmService
      {
         get
         {
            // Resolved from the current ManagedObject on every access, never cached.
            return torveTia.XHMService.FromEntity(ManagedObject);
         }
      }

      override public VimContext VimContext
      {
         set
         {
            // Only when the context's provider is a Dorsalix.ServiceInstance is the value replaced
            // by a context built on that service's extension root folder; otherwise it passes
            // through unchanged.
            Dorsalix.ServiceInstance serviceInstance = LookupPropertyProvider(value) as Dorsalix.ServiceInstance;
            if (serviceInstance != null)
            {
               value = pellaZa.Common.VimCtxUtils.Build(
                  torveTia.XHMService.FromVIService(serviceInstance.Service).ExtensionSC.RootFolder);
            }
            base.VimContext = value;
         }
      }

      #endregion Overrides
   }
}
