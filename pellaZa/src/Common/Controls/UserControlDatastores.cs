/*
 * A Windows Forms user control that shows a list of datastore info objects, one row each, in a
 * single ListViewEx in details view. Initialize stores the list and rebuilds every row through
 * PopulateListViewEx, which calls CreateListViewItem for each datastore and then selects the first
 * row. Each row keeps its DatastoreInfoObj as the item tag, and SelectedDatastoreInfo reads that
 * tag back. The list's SelectedIndexChanged handler raises SelectedDatastoreChanged, so selecting
 * the first row during population also notifies subscribers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Vmomi.Host;
using VpxClientCommon.Util;

namespace pellaZa.Common.Controls
{
   internal class UserControlDatastores : UserControl
   {
      /// <summary>
      /// Indices of the columns of the datastore list.
      /// </summary>
      private enum DatastoreColumnIndex
      {
         /// <summary>
         /// Each value must equal the position of its header in the Columns.AddRange call in
         /// InitializeComponent, because CreateListViewItem and PopulateListViewEx address cells
         /// and columns by these numbers.
         /// </summary>
         Name = 0,
         Capacity = 1,
         Provisioned = 2,
         FreeSpace = 3,
         FileSystemType = 4,
         ThinProvisioning = 5,
         MultipleHostAccess = 6,
         HardwareAcceleration = 7
      }

      private EvteTo.CustomControls.ListViewEx mListViewExDatastores;
      private EvteTo.CustomControls.ColumnHeaderEx mColumnHeaderExName;
      private EvteTo.CustomControls.ColumnHeaderEx mColumnHeaderExCapacity;
      private EvteTo.CustomControls.ColumnHeaderEx mColumnHeaderExFree;
      private EvteTo.CustomControls.ColumnHeaderEx mColumnHeaderExType;
      private EvteTo.CustomControls.ColumnHeaderEx mColumnHeaderExAccess;
      private EvteTo.CustomControls.ColumnHeaderEx mColumnHeaderProvisioned;
      private EvteTo.CustomControls.ColumnHeaderEx mColumnHeaderExThinProv;
      private EvteTo.CustomControls.ColumnHeaderEx mColumnHeaderExHardwareAcceleration;
      private IContainer components;

      public UserControlDatastores()
      {
         // Only builds the empty list and its columns; rows appear once Initialize is called.
         InitializeComponent();
      }

      /// <summary>
      /// Initializes the datastore list control.
      /// </summary>
      /// <param name="datastoreInfos">A list of datastore info objects.</param>
      public void Initialize(IList<DatastoreInfoObj> datastoreInfos)
      {
         // The list is kept so PopulateListViewEx can read it; a null list makes its foreach throw
         // a NullReferenceException.
         _infos = datastoreInfos;
         PopulateListViewEx();
      }

      /// <summary>
      /// Clears all datastore informations from the list control.
      /// </summary>
      public void Clear()
      {
         // Only the rows are removed; _infos keeps the last list passed to Initialize.
         mListViewExDatastores.RemoveItems(false);
      }

      /// <summary>
      /// Gets the currently selected datastore.
      /// </summary>
      public DatastoreInfoObj SelectedDatastoreInfo
      {
         get
         {
            // MultiSelect is false in InitializeComponent, so at most one item is selected and
            // index 0 is that item.
            if (mListViewExDatastores.SelectedItems.Count > 0)
            {
               ListViewItem item = mListViewExDatastores.SelectedItems[0];
               // The tag was set by CreateListViewItem, so the cast returns the same object that
               // was passed in for this row.
               return (DatastoreInfoObj)mListViewExDatastores.GetItemTag(item);
            }
            // With no selection, including after Clear or an empty list, the property returns
            // null.
            return null;
         }
      }

      /// <summary>
      /// Sets or resets the Loading/Spinning spinning wheel
      /// </summary>
      public bool Loading
      {
         // The value is held only by the list itself, so getting it returns whatever was last set
         // on the list.
         get { return mListViewExDatastores.Loading; }
         set { mListViewExDatastores.Loading = value; }
      }

      /// <summary>
      /// Fires when the selection has changed.
      /// </summary>
      public event EventHandler SelectedDatastoreChanged;

      /// <summary>
      /// Fills the ListEx with values based on the _infos value.
      /// </summary>
      private void PopulateListViewEx()
      {
         // Old rows are removed first so that calling Initialize again replaces the rows instead
         // of adding to them.
         mListViewExDatastores.RemoveItems(false);

         // Because this flag is set to true here, both calls below receive false.
         bool hostIsConnectedOrLocal = true;

         // the HardwareAcceleration column may only be shown or hidden when the host is neither connected nor local
         mListViewExDatastores.SetCanShowHide((int)DatastoreColumnIndex.HardwareAcceleration, !hostIsConnectedOrLocal);
         mListViewExDatastores.HideColumn((int)DatastoreColumnIndex.HardwareAcceleration, !hostIsConnectedOrLocal);
         // BeginUpdate and EndUpdate surround the loop so the list is not redrawn once per added
         // row.
         mListViewExDatastores.BeginUpdate();
         foreach (DatastoreInfoObj info in _infos)
         {
            CreateListViewItem(info);
         }
         mListViewExDatastores.EndUpdate();

         if (mListViewExDatastores.Items.Count > 0)
         {
            // Selecting the first row raises the list's SelectedIndexChanged, which in turn raises
            // SelectedDatastoreChanged; with an empty list nothing is selected and no event fires.
            mListViewExDatastores.Items[0].Selected = true;
         }
      }

      /// <summary>
      /// Invokes the SelectedDatastoreChanged event.
      /// </summary>
      private void mListViewEx_SelectedIndexChanged(object sender, EventArgs e)
      {
         // The delegate is null when nobody has subscribed, so it is checked before it is invoked.
         if (SelectedDatastoreChanged != null)
         {
            SelectedDatastoreChanged(this, EventArgs.Empty);
         }
      }

      /// <summary>
      /// This function creates a new listviewitem in the listviewex control and fills it with values from
      /// the DatastoreInfoObj type.
      /// </summary>
      /// <param name="dsInfo">The datastore information to be displayed in a listviewitem.</param>
      private void CreateListViewItem(DatastoreInfoObj dsInfo)
      {
         // The unescaped name is wrapped in brackets, so a datastore named x shows as "[x]".
         string name = string.Format("[{0}]", VpxClientCommon.Util.Helper.UnescapeSpecialCharacters(dsInfo.Name));
         // Capacity, free space and provisioned space are formatted with the same arguments, so
         // the three size columns use the same format.
         string capacity = Format.Storage(dsInfo.Summary.Capacity, 2, null, null, "B", 1024);
         string freeSpace = Format.Storage(dsInfo.Summary.FreeSpace, 2, null, null, "B", 1024);
         string provisionedSpace = Format.Storage(dsInfo.ProvisionedSpace, 2, null, null, "B", 1024);
         string filesystemType = dsInfo.FileSystemType;
         string supportsThinProvisioning = dsInfo.Capability.PerFileThinProvisioningSupported ?
            PluginResource.Ctrl_Datastores_ThinProvisioningSupported : PluginResource.Ctrl_Datastores_ThinProvisioningNotSupported;
         // Comparing with true means any other value, including null if the property is nullable,
         // shows the single-host text.
         string multipleHostAccess = dsInfo.Summary.MultipleHostAccess == true ?
            PluginResource.Ctrl_Datastores_MultipleHosts : PluginResource.Ctrl_Datastores_SingleHost;

         // compute vStorage information for HardwareAcceleration column
         string vStorage = "";

         // Any status other than the three listed leaves the hardware acceleration cell empty.
         switch (dsInfo.VStorageSupport)
         {
            case FileSystemMountInfo.VStorageSupportStatus.vStorageSupported:
               vStorage = PluginResource.Ctrl_Datastores_vStorage_Supported;
               break;
            case FileSystemMountInfo.VStorageSupportStatus.vStorageUnknown:
               vStorage = PluginResource.Ctrl_Datastores_vStorage_Unknown;
               break;
            case FileSystemMountInfo.VStorageSupportStatus.vStorageUnsupported:
               vStorage = PluginResource.Ctrl_Datastores_vStorage_NotSupported;
               break;
            default:
               vStorage = "";
               break;
         }

         // create the ListViewItem
         ListViewItem item = mListViewExDatastores.AddItem(name, -1);

         // initialize item fields
         mListViewExDatastores.SetItemTag(item, dsInfo);
         // Each cell is placed by its DatastoreColumnIndex value, so the values follow the column
         // order rather than the order of these calls.
         mListViewExDatastores.AddTextSubItem(item, string.Empty, (int)DatastoreColumnIndex.Capacity, capacity);
         mListViewExDatastores.AddTextSubItem(item, string.Empty, (int)DatastoreColumnIndex.Provisioned, provisionedSpace);
         mListViewExDatastores.AddTextSubItem(item, string.Empty, (int)DatastoreColumnIndex.FreeSpace, freeSpace);
         mListViewExDatastores.AddTextSubItem(item, string.Empty, (int)DatastoreColumnIndex.FileSystemType, filesystemType);
         mListViewExDatastores.AddTextSubItem(item, string.Empty, (int)DatastoreColumnIndex.ThinProvisioning, supportsThinProvisioning);
         mListViewExDatastores.AddTextSubItem(item, string.Empty, (int)DatastoreColumnIndex.MultipleHostAccess, multipleHostAccess);
         mListViewExDatastores.AddTextSubItem(item, string.Empty, (int)DatastoreColumnIndex.HardwareAcceleration, vStorage);

         //add item to the listviewex
         mListViewExDatastores.Items.Add(item);
      }

      /// <summary>
      /// Set only by Initialize and read only by PopulateListViewEx; it stays null until Initialize
      /// is called.
      /// </summary>
      private IList<DatastoreInfoObj> _infos;

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
      protected override void Dispose(bool disposing)
      {
         // The components container is disposed only on an explicit Dispose, not when called from
         // a finalizer with disposing false.
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      /// <summary>
      /// Sets up the list control and its columns.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new Container();
         ComponentResourceManager resources = new ComponentResourceManager(typeof(UserControlDatastores));
         this.mListViewExDatastores = new EvteTo.CustomControls.ListViewEx();
         this.mColumnHeaderExName = new EvteTo.CustomControls.ColumnHeaderEx();
         this.mColumnHeaderExCapacity = new EvteTo.CustomControls.ColumnHeaderEx();
         this.mColumnHeaderProvisioned = new EvteTo.CustomControls.ColumnHeaderEx();
         this.mColumnHeaderExFree = new EvteTo.CustomControls.ColumnHeaderEx();
         this.mColumnHeaderExType = new EvteTo.CustomControls.ColumnHeaderEx();
         this.mColumnHeaderExThinProv = new EvteTo.CustomControls.ColumnHeaderEx();
         this.mColumnHeaderExAccess = new EvteTo.CustomControls.ColumnHeaderEx();
         this.mColumnHeaderExHardwareAcceleration = new EvteTo.CustomControls.ColumnHeaderEx();
         this.SuspendLayout();
         //
         // mListViewExDatastores
         //
         this.mListViewExDatastores.AllowColumnReorder = true;
         this.mListViewExDatastores.AlwaysFireBeforeAfterSelectEvent = false;
         this.mListViewExDatastores.AntiAliasedText = false;
         this.mListViewExDatastores.ApplyMultiSelectionChanges = false;
         this.mListViewExDatastores.AutoResizeVertical = false;
         this.mListViewExDatastores.AutoSizeColumn = false;
         this.mListViewExDatastores.AutoSizeLastCol = false;
         this.mListViewExDatastores.BackColor = System.Drawing.Color.White;
         this.mListViewExDatastores.CacheFilteredItems = false;
         this.mListViewExDatastores.CanSelectColumn = true;
         this.mListViewExDatastores.CanSelectSubItem = true;
         this.mListViewExDatastores.CanShowHeaderContextMenu = true;
         this.mListViewExDatastores.CategoryFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
         this.mListViewExDatastores.CenterDraw = true;
         this.mListViewExDatastores.ChangeSelectionOnRightClick = true;
         this.mListViewExDatastores.CollapseExpandColumn = null;
         this.mListViewExDatastores.Columns.AddRange(new ColumnHeader[] {
            this.mColumnHeaderExName,
            this.mColumnHeaderExCapacity,
            this.mColumnHeaderProvisioned,
            this.mColumnHeaderExFree,
            this.mColumnHeaderExType,
            this.mColumnHeaderExThinProv,
            this.mColumnHeaderExAccess,
            this.mColumnHeaderExHardwareAcceleration});
         this.mListViewExDatastores.ColumnsEx.Add(this.mColumnHeaderExName);
         this.mListViewExDatastores.ColumnsEx.Add(this.mColumnHeaderExCapacity);
         this.mListViewExDatastores.ColumnsEx.Add(this.mColumnHeaderProvisioned);
         this.mListViewExDatastores.ColumnsEx.Add(this.mColumnHeaderExFree);
         this.mListViewExDatastores.ColumnsEx.Add(this.mColumnHeaderExType);
         this.mListViewExDatastores.ColumnsEx.Add(this.mColumnHeaderExThinProv);
         this.mListViewExDatastores.ColumnsEx.Add(this.mColumnHeaderExAccess);
         this.mListViewExDatastores.ColumnsEx.Add(this.mColumnHeaderExHardwareAcceleration);
         this.mListViewExDatastores.ComboBoxAutoSuggest = false;
         this.mListViewExDatastores.DefaultFilterColumns = null;
         this.mListViewExDatastores.DefaultImageColumn = 0;
         this.mListViewExDatastores.DefaultImageColumnIndex = -1;
         this.mListViewExDatastores.DefaultInlineEditColumnIndex = -1;
         this.mListViewExDatastores.DefaultShowFiltering = false;
         this.mListViewExDatastores.DesignProp = true;
         this.mListViewExDatastores.DisplayMessage = "";
         resources.ApplyResources(this.mListViewExDatastores, "mListViewExDatastores");
         this.mListViewExDatastores.DoubleBuffer = true;
         this.mListViewExDatastores.DrawGrid = false;
         this.mListViewExDatastores.EnableClipboardCopying = true;
         this.mListViewExDatastores.EnableContextMenu = true;
         this.mListViewExDatastores.EnableDelete = false;
         this.mListViewExDatastores.EnableDrag = true;
         this.mListViewExDatastores.EnableRename = true;
         this.mListViewExDatastores.EnableSetRedraw = true;
         this.mListViewExDatastores.EnableShowInView = false;
         this.mListViewExDatastores.EnableShowInViewColor = false;
         this.mListViewExDatastores.EnableSubitemSelection = false;
         this.mListViewExDatastores.EndDrag = false;
         this.mListViewExDatastores.EndTrack = false;
         this.mListViewExDatastores.EscapeEdit = false;
         this.mListViewExDatastores.FullRowSelect = true;
         this.mListViewExDatastores.HasEmbeddedControls = false;
         this.mListViewExDatastores.HasFilterControl = false;
         this.mListViewExDatastores.HeaderColumnsWidthProp = "";
         this.mListViewExDatastores.HeaderControlHeight = 17;
         this.mListViewExDatastores.HeaderControlIntegral = 1;
         this.mListViewExDatastores.HeaderDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
         this.mListViewExDatastores.InitialExpandState = true;
         this.mListViewExDatastores.InsertItems = false;
         this.mListViewExDatastores.IntegralHeight = false;
         this.mListViewExDatastores.ItemHeight = 17;
         this.mListViewExDatastores.Loading = false;
         this.mListViewExDatastores.MatrixView = false;
         this.mListViewExDatastores.MaxLengthInlineEditing = 80;
         this.mListViewExDatastores.MultiSelect = false;
         this.mListViewExDatastores.Name = "mListViewExDatastores";
         this.mListViewExDatastores.PropagateCheckboxStates = true;
         this.mListViewExDatastores.RemoveSelectionOnClick = true;
         this.mListViewExDatastores.RemovingItems = false;
         this.mListViewExDatastores.SavePropWhenDestroyed = false;
         this.mListViewExDatastores.SavePropWhenModified = true;
         this.mListViewExDatastores.ShowLines = false;
         this.mListViewExDatastores.SortedColumnProp = "";
         this.mListViewExDatastores.SubitemSelectionIndex = -1;
         this.mListViewExDatastores.TopLevelContextMenu = true;
         this.mListViewExDatastores.UseCompatibleStateImageBehavior = false;
         this.mListViewExDatastores.UseDefaultLinkColor = true;
         this.mListViewExDatastores.UseHeaderFont = true;
         this.mListViewExDatastores.UseInitialExpandState = true;
         this.mListViewExDatastores.View = View.Details;
         this.mListViewExDatastores.SelectedIndexChanged += new EventHandler(this.mListViewEx_SelectedIndexChanged);
         //
         // columns
         //
         InitializeColumnHeader(resources, this.mColumnHeaderExName, "mColumnHeaderExName", 1, EvteTo.CustomControls.ColumnStyle.Text, 94);
         InitializeColumnHeader(resources, this.mColumnHeaderExCapacity, "mColumnHeaderExCapacity", 1, EvteTo.CustomControls.ColumnStyle.Integer, 82);
         InitializeColumnHeader(resources, this.mColumnHeaderProvisioned, "mColumnHeaderProvisioned", 2, EvteTo.CustomControls.ColumnStyle.Integer, 71);
         InitializeColumnHeader(resources, this.mColumnHeaderExFree, "mColumnHeaderExFree", 1, EvteTo.CustomControls.ColumnStyle.Integer, 72);
         InitializeColumnHeader(resources, this.mColumnHeaderExType, "mColumnHeaderExType", 1, EvteTo.CustomControls.ColumnStyle.Text, 60);
         InitializeColumnHeader(resources, this.mColumnHeaderExThinProv, "mColumnHeaderExThinProv", 2, EvteTo.CustomControls.ColumnStyle.Text, 101);
         InitializeColumnHeader(resources, this.mColumnHeaderExAccess, "mColumnHeaderExAccess", 1, EvteTo.CustomControls.ColumnStyle.Text, 83);
         InitializeColumnHeader(resources, this.mColumnHeaderExHardwareAcceleration, "mColumnHeaderExHardwareAcceleration", 2, EvteTo.CustomControls.ColumnStyle.Text, 130);
         //
         // UserControlDatastores
         //
         this.Controls.Add(this.mListViewExDatastores);
         resources.ApplyResources(this, "$this");
         this.Name = "UserControlDatastores";
         this.ResumeLayout(false);
      }

      /// <summary>
      /// Applies the common settings of a datastore list column.
      /// </summary>
      private static void InitializeColumnHeader(ComponentResourceManager resources, EvteTo.CustomControls.ColumnHeaderEx column,
         string resourceName, int collapseExpandImageCount, EvteTo.CustomControls.ColumnStyle columnStyle, int width)
      {
         // Holds the settings shared by all eight columns; only the resource name, collapse/expand
         // image count, column style and width differ between the calls in InitializeComponent.
         column.AllowDuplicateText = true;
         column.AntiAliasedText = false;
         column.CanCollapseExpand = false;
         column.CanDisposeFont = true;
         column.CanDrag = true;
         column.CanEdit = false;
         column.CanEditMultiSelect = false;
         column.CanResize = true;
         column.CanShowHide = true;
         column.CanSort = true;
         column.CheckBoxImage = null;
         column.CheckBoxImageCount = 5;
         column.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
         column.CheckBoxTransparentColor = System.Drawing.Color.Empty;
         column.CollapseExpandImage = null;
         // The callers pass 1 or 2 here.
         column.CollapseExpandImageCount = collapseExpandImageCount;
         column.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
         column.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Default;
         column.ColumnImage = null;
         column.ColumnImageCount = 1;
         column.ColumnImageCountEx = 1;
         column.ColumnImageEx = null;
         // Capacity, provisioned and free space use the Integer style, and the other columns use
         // Text.
         column.ColumnStyle = columnStyle;
         column.Custom = false;
         column.Disabled = false;
         column.HasCheckBox = false;
         column.HasMultiLineText = false;
         column.HasRadioButton = false;
         column.HdrColumnImageCount = 1;
         column.HdrImageIndex = 0;
         column.HeaderImage = null;
         column.Hidden = false;
         column.ImageOffset = 4;
         column.IntegralHeight = false;
         column.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
         column.LinkColor = System.Drawing.Color.Blue;
         column.LinkLabel = false;
         column.RadioButtonImage = null;
         column.RadioButtonImageCount = 4;
         column.RadioButtonTransparentColor = System.Drawing.Color.Empty;
         column.Selected = false;
         column.SortOrder = SortOrder.None;
         column.TagEx = null;
         // Resources are applied before TextEx and WidthEx are assigned, so those two assignments
         // come after whatever the resource file sets for this column.
         resources.ApplyResources(column, resourceName);
         column.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
         column.TextEx = "";
         column.TextWrap = false;
         column.ToolTip = null;
         column.TransparentColor = System.Drawing.Color.Empty;
         column.ValidateValue = false;
         // The width comes from the caller, for example 94 for the name column and 130 for the
         // hardware acceleration column.
         column.WidthEx = width;
      }
   }
}
