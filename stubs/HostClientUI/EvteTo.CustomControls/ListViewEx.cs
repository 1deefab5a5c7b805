// Stand-in for the host client's extended list view (EvteTo.CustomControls.ListViewEx) and its
// column and cell objects. The host draws cells itself; here every cell keeps its object (text,
// progress or meter) in the sub-item's Tag and shows its text, and rows keep their tags in an
// ItemInfo. Designer properties are kept as plain values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace EvteTo.CustomControls
{
   /// <summary>What a row's Tag holds: the caller's object and the row's style.</summary>
   public class ItemInfo
   {
      public object Tag { get; set; }

      public ItemStyle Style { get; set; }
   }

   /// <summary>A sub-item with the value its column sorts by.</summary>
   public class ListViewSubItemEx : ListViewItem.ListViewSubItem
   {
      public object SortValue { get; set; }
   }

   /// <summary>The object behind one cell; Invalidate shows its first text in the cell.</summary>
   public class TextObject
   {
      internal ListViewItem.ListViewSubItem SubItem;

      public TextObject(string text)
      {
         TextList = new List<string> { text };
         ImageIndex = -1;
      }

      public List<string> TextList { get; private set; }

      public int ImageIndex { get; set; }

      public object LinkData { get; set; }

      public string LinkLabelText { get; set; }

      public virtual void Invalidate()
      {
         if (SubItem != null)
         {
            SubItem.Text = TextList.Count > 0 ? TextList[0] : "";
         }
      }
   }

   /// <summary>A progress cell: Level is the percentage, or -1 when the cell shows text.</summary>
   public class ProgressObject : TextObject
   {
      public ProgressObject() : base("")
      {
         Level = -1;
      }

      public int Level { get; set; }

      public override void Invalidate()
      {
         if (SubItem != null)
         {
            SubItem.Text = Level >= 0 ? Level + "%" : TextList[0];
         }
      }
   }

   /// <summary>A meter cell showing a percentage; -1 shows nothing.</summary>
   public class MeterObject
   {
      internal ListViewItem.ListViewSubItem SubItem;

      public int Level { get; set; }

      /// <summary>
      /// In this stub the now argument is ignored and the cell text changes at once.
      /// </summary>
      public void Invalidate(bool now)
      {
         if (SubItem != null)
         {
            SubItem.Text = Level >= 0 ? Level + "%" : "";
         }
      }
   }

   /// <summary>A list of columns, such as the ones a filter looks in.</summary>
   public class ColumnHeaderCollection : List<ColumnHeader>
   {
   }

   /// <summary>A link shown in a cell: its text and the object it stands for.</summary>
   public class LinkObject
   {
      public LinkObject(string text, object linkData)
      {
         Text = text;
         LinkData = linkData;
      }

      public string Text { get; private set; }

      public object LinkData { get; private set; }
   }

   public class ColumnHeaderEx : ColumnHeader
   {
      private readonly List<Image> mImages = new List<Image>();

      public void AddColumnImage(Image image)
      {
         mImages.Add(image);
      }

      public int ColumnImageCount { get; set; }
      public Bitmap ColumnImage { get; set; }
      public Bitmap ColumnImageEx { get; set; }
      public ColumnStyle ColumnStyle { get; set; }
      public HeaderDrawStyle ColumnDrawStyle { get; set; }
      public CheckBoxState CheckBoxState { get; set; }
      public TextBoxType TextBoxType { get; set; }
      public LinkBehavior LinkBehavior { get; set; }
      public SortOrder SortOrder { get; set; }
      public bool CanShowHide { get; set; }
      public bool AllowDuplicateText { get; set; }
      public bool AntiAliasedText { get; set; }
      public bool CanCollapseExpand { get; set; }
      public bool CanDisposeFont { get; set; }
      public bool CanDrag { get; set; }
      public bool CanEdit { get; set; }
      public bool CanEditMultiSelect { get; set; }
      public bool CanResize { get; set; }
      public bool CanSort { get; set; }
      public Bitmap CheckBoxImage { get; set; }
      public int CheckBoxImageCount { get; set; }
      public Color CheckBoxTransparentColor { get; set; }
      public Bitmap CollapseExpandImage { get; set; }
      public int CollapseExpandImageCount { get; set; }
      public Color CollapseExpandTransparentColor { get; set; }
      public int ColumnImageCountEx { get; set; }
      public bool Custom { get; set; }
      public bool Disabled { get; set; }
      public bool HasCheckBox { get; set; }
      public bool HasMultiLineText { get; set; }
      public bool HasRadioButton { get; set; }
      public int HdrColumnImageCount { get; set; }
      public int HdrImageIndex { get; set; }
      public Bitmap HeaderImage { get; set; }
      public bool Hidden { get; set; }
      public int ImageOffset { get; set; }
      public bool IntegralHeight { get; set; }
      public Color LinkColor { get; set; }
      public bool LinkLabel { get; set; }
      public Bitmap RadioButtonImage { get; set; }
      public int RadioButtonImageCount { get; set; }
      public Color RadioButtonTransparentColor { get; set; }
      public bool Selected { get; set; }
      public object TagEx { get; set; }
      public bool TextWrap { get; set; }
      public string ToolTip { get; set; }
      public Color TransparentColor { get; set; }
      public bool ValidateValue { get; set; }

      /// <summary>A second text, shown as the header only while the header has no text of its own.</summary>
      public string TextEx
      {
         get { return mTextEx; }
         set
         {
            mTextEx = value;
            if (string.IsNullOrEmpty(Text)) Text = value;
         }
      }

      private string mTextEx;

      public int WidthEx
      {
         get { return Width; }
         set { Width = value; }
      }
   }

   public class ListViewEx : ListView
   {
      private int mSortedColumn = -1;
      private readonly List<ColumnHeaderEx> mColumnsEx = new List<ColumnHeaderEx>();
      private ItemSelectionChangedEventArgs mLastSelectionArgs;
      private ListViewItem mDeselected;
      private bool mRestoring;
      private bool mEnableSetRedraw = true;

      public event ItemSelectionChangedExEventHandler ItemSelectionChangedEx;
      public event ContextMenuEventHandler ShowingContextMenu;
      public event ListViewEventHandler AfterSelect;
      public event ListViewCancelEventHandler BeforeSelect;

      public ListViewEx()
      {
         View = View.Details;
         FullRowSelect = true;
      }

      public List<ColumnHeaderEx> ColumnsEx
      {
         get { return mColumnsEx; }
      }

      public bool Loading { get; set; }

      /// <summary>The arguments of the last selection change, for replaying it.</summary>
      public ItemSelectionChangedEventArgs ItemSelectionChangedEventArgs
      {
         get { return mLastSelectionArgs ?? new ItemSelectionChangedEventArgs(null, false); }
      }

      #region Rows and tags

      public ItemInfo CreateItemInfo(object tag)
      {
         return new ItemInfo { Tag = tag };
      }

      public object GetItemTag(ListViewItem item)
      {
         ItemInfo info = item.Tag as ItemInfo;
         return info != null ? info.Tag : item.Tag;
      }

      public void SetItemTag(ListViewItem item, object tag)
      {
         item.Tag = CreateItemInfo(tag);
      }

      /// <summary>Makes a row with its first cell; the caller adds it to Items.</summary>
      public ListViewItem AddItem(string text, int imageIndex)
      {
         ListViewItem item = new ListViewItem(text, imageIndex);
         SetCell(item, 0, new TextObject(text), text);
         return item;
      }

      /// <summary>
      /// In this stub updateCache is ignored and the row is only taken out of Items.
      /// </summary>
      public void RemoveItem(ListViewItem item, bool updateCache)
      {
         Items.Remove(item);
      }

      /// <summary>
      /// In this stub updateCache is ignored and every row is cleared, category rows included.
      /// </summary>
      public virtual void RemoveItems(bool updateCache)
      {
         Items.Clear();
      }

      public int MultipleItemsSelection()
      {
         return SelectedItems.Count;
      }

      /// <summary>Adds a bold category row; SetParentItem puts rows under it.</summary>
      public ListViewItem AddCategory(string text)
      {
         ListViewItem category = new ListViewItem(text);
         category.Font = new Font(Font, FontStyle.Bold);
         category.Tag = CreateItemInfo(null);
         Items.Add(category);
         return category;
      }

      /// <summary>
      /// In this stub expanded is ignored, so rows under a category are never collapsed. The row
      /// goes after the last indented row that follows the category and is given an indent of one.
      /// For example, with the category at index 2 and rows under it at 3 and 4, the new row is
      /// inserted at 5. The index is read after the row is removed, so a row that stood above the
      /// category is still placed correctly.
      /// </summary>
      public void SetParentItem(ListViewItem item, ListViewItem category, bool expanded)
      {
         if (item.ListView == this)
         {
            Items.Remove(item);
         }
         int index = category.Index + 1;
         while (index < Items.Count && Items[index].IndentCount > 0)
         {
            index++;
         }
         item.IndentCount = 1;
         Items.Insert(index, item);
      }

      #endregion

      #region Cells

      private static void SetCell(ListViewItem item, int col, object cell, string text)
      {
         while (item.SubItems.Count <= col)
         {
            item.SubItems.Add("");
         }
         ListViewItem.ListViewSubItem sub = item.SubItems[col];
         sub.Text = text ?? "";
         sub.Tag = cell;
         if (cell is TextObject)
         {
            ((TextObject)cell).SubItem = sub;
         }
         else if (cell is MeterObject)
         {
            ((MeterObject)cell).SubItem = sub;
         }
      }

      public object GetObject(ListViewItem.ListViewSubItem subItem)
      {
         return subItem.Tag;
      }

      /// <summary>
      /// In this stub the key is ignored and the cell is placed by column index alone.
      /// </summary>
      public TextObject AddTextSubItem(ListViewItem item, string key, int col, string text)
      {
         TextObject cell = new TextObject(text);
         SetCell(item, col, cell, text);
         return cell;
      }

      public TextObject AddSimpleTextSubItem(ListViewItem item, string key, int col, string text)
      {
         return AddTextSubItem(item, key, col, text);
      }

      /// <summary>
      /// In this stub a numeric cell is an ordinary text cell with no sort value. CellComparer
      /// therefore orders it by its text, so "10" sorts before "9".
      /// </summary>
      public TextObject AddNumericSubItem(ListViewItem item, string key, int col, string text)
      {
         return AddTextSubItem(item, key, col, text);
      }

      public MeterObject AddMeterSubItem(ListViewItem item, string key, int col, int level)
      {
         MeterObject cell = new MeterObject { Level = level };
         SetCell(item, col, cell, "");
         cell.Invalidate(false);
         return cell;
      }

      public ProgressObject AddProgressSubItem(ListViewItem item, string key, int col)
      {
         ProgressObject cell = new ProgressObject();
         SetCell(item, col, cell, "");
         return cell;
      }

      /// <summary>Appends a cell shown as text and sorted by sortValue.</summary>
      public void AddSubItemEx(ListViewItem item, string text, object sortValue)
      {
         AddSubItemEx(item, text, sortValue, -1);
      }

      /// <summary>
      /// In this stub imageIndex is ignored. The cell carries no cell object in its Tag, so
      /// GetObject returns null for it.
      /// </summary>
      public void AddSubItemEx(ListViewItem item, string text, object sortValue, int imageIndex)
      {
         ListViewSubItemEx sub = new ListViewSubItemEx { Text = text, SortValue = sortValue };
         item.SubItems.Add(sub);
      }

      /// <summary>Appends a text cell.</summary>
      public TextObject AddSubItem(ListViewItem item, string text, int imageIndex)
      {
         TextObject cell = new TextObject(text) { ImageIndex = imageIndex };
         SetCell(item, item.SubItems.Count, cell, text);
         return cell;
      }

      public void UpdateTextSubitem(ListViewItem item, int col, string text)
      {
         TextObject cell = col < item.SubItems.Count ? item.SubItems[col].Tag as TextObject : null;
         if (cell == null)
         {
            AddTextSubItem(item, "", col, text);
            return;
         }
         cell.TextList[0] = text;
         cell.Invalidate();
      }

      public void UpdateSimpleTextSubitem(ListViewItem item, int col, string text)
      {
         UpdateTextSubitem(item, col, text);
      }

      public string GetColumnText(ListViewItem item, int col)
      {
         return col < item.SubItems.Count ? item.SubItems[col].Text : "";
      }

      /// <summary>The status text of a progress cell; empty while it shows a level.</summary>
      public string GetColumnProgressText(ListViewItem item, int col)
      {
         ProgressObject cell = col < item.SubItems.Count ? item.SubItems[col].Tag as ProgressObject : null;
         if (cell == null)
         {
            return GetColumnText(item, col);
         }
         return cell.Level >= 0 ? "" : cell.TextList[0];
      }

      #endregion

      #region Columns and sorting

      public int GetSortedColumnIndex()
      {
         return mSortedColumn;
      }

      /// <summary>
      /// In this stub every header click installs a new ascending comparer, so clicking the same
      /// column again does not reverse the order.
      /// </summary>
      protected override void OnColumnClick(ColumnClickEventArgs e)
      {
         base.OnColumnClick(e);
         mSortedColumn = e.Column;
         ListViewItemSorter = new CellComparer(e.Column);
      }

      private class CellComparer : IComparer
      {
         private readonly int mColumn;

         public CellComparer(int column)
         {
            mColumn = column;
         }

         public int Compare(object x, object y)
         {
            return Comparer.Default.Compare(Key((ListViewItem)x), Key((ListViewItem)y));
         }

         private object Key(ListViewItem item)
         {
            if (mColumn >= item.SubItems.Count)
            {
               return "";
            }
            ListViewSubItemEx sub = item.SubItems[mColumn] as ListViewSubItemEx;
            return sub != null && sub.SortValue != null ? sub.SortValue : item.SubItems[mColumn].Text;
         }
      }

      public void SetCanShowHide(int col, bool canShowHide)
      {
         ColumnHeaderEx column = Columns[col] as ColumnHeaderEx;
         if (column != null)
         {
            column.CanShowHide = canShowHide;
         }
      }

      /// <summary>Hides a column by giving it no width, or shows it again.</summary>
      public void HideColumn(int col, bool hide)
      {
         ColumnHeader column = Columns[col];
         if (hide && column.Width > 0)
         {
            column.Tag = column.Width;
            column.Width = 0;
         }
         else if (!hide && column.Width == 0)
         {
            column.Width = column.Tag is int ? (int)column.Tag : 100;
         }
      }

      /// <summary>Adds one checked entry per column that can be shown or hidden, then a separator.</summary>
      public void AddColumnContextMenu(ContextMenuStrip menu)
      {
         foreach (ColumnHeader column in Columns)
         {
            ColumnHeaderEx ex = column as ColumnHeaderEx;
            if (ex == null || !ex.CanShowHide)
            {
               continue;
            }
            ToolStripMenuItem entry = new ToolStripMenuItem(column.Text);
            entry.Checked = column.Width > 0;
            int index = column.Index;
            entry.Click += delegate { HideColumn(index, Columns[index].Width > 0); };
            menu.Items.Add(entry);
         }
         menu.Items.Add(new ToolStripSeparator());
      }

      #endregion

      #region Events

      /// <summary>
      /// A single-selection list keeps one of the items selected before it was shown (Mono keeps them all), the
      /// last, as the native control does.
      /// </summary>
      protected override void OnSelectedIndexChanged(EventArgs e)
      {
         for (int i = SelectedItems.Count - 2; i >= 0 && !MultiSelect; i--)
         {
            SelectedItems[i].Selected = false;
         }
         base.OnSelectedIndexChanged(e);
      }

      /// <summary>
      /// A selection that BeforeSelect cancels leaves the selection as it was: Mono has already taken it
      /// off the item selected before, which is selected again.
      /// </summary>
      protected override void OnItemSelectionChanged(ListViewItemSelectionChangedEventArgs e)
      {
         base.OnItemSelectionChanged(e);
         if (mRestoring)
         {
            return;
         }
         ListViewItem deselected = mDeselected;
         mDeselected = e.IsSelected ? null : e.Item;
         if (BeforeSelect != null && e.IsSelected)
         {
            ListViewCancelEventArgs before = new ListViewCancelEventArgs(e.Item);
            BeforeSelect(this, before);
            if (before.Cancel)
            {
               mRestoring = true;
               e.Item.Selected = false;
               if (deselected != null && deselected.ListView == this)
               {
                  deselected.Selected = true;
               }
               mRestoring = false;
               return;
            }
         }
         mLastSelectionArgs = new ItemSelectionChangedEventArgs(e.Item, e.IsSelected);
         if (ItemSelectionChangedEx != null)
         {
            ItemSelectionChangedEx(mLastSelectionArgs);
         }
         if (AfterSelect != null && e.IsSelected)
         {
            AfterSelect(this, new ListViewEventArgs(e.Item));
         }
      }

      protected override void OnMouseUp(MouseEventArgs e)
      {
         base.OnMouseUp(e);
         if (e.Button == MouseButtons.Right && ShowingContextMenu != null)
         {
            ListViewItem item = GetItemAt(e.X, e.Y);
            if (item != null && !item.Selected)
            {
               SelectedItems.Clear();
               item.Selected = true;
            }
            ShowingContextMenu(this, new ContextMenuEventArgs(item, e.Location));
         }
      }

      #endregion

      #region Designer properties

      public EvteTo.CustomControls.ColumnHeaderCollection DefaultFilterColumns { get; set; }
      public bool CacheFilteredItems { get; set; }
      public bool EnableDelete { get; set; }
      public bool Filtered { get; set; }
      public object RawUpdatesListeners { get; set; }

      /// <summary>While false, the list does not repaint.</summary>
      public bool EnableSetRedraw
      {
         get { return mEnableSetRedraw; }
         set
         {
            if (value == mEnableSetRedraw)
            {
               return;
            }
            mEnableSetRedraw = value;
            if (value)
            {
               EndUpdate();
            }
            else
            {
               BeginUpdate();
            }
         }
      }
      public bool AlwaysFireBeforeAfterSelectEvent { get; set; }
      public bool AntiAliasedText { get; set; }
      public bool ApplyMultiSelectionChanges { get; set; }
      public bool AutoResizeVertical { get; set; }
      public bool AutoSizeColumn { get; set; }
      public bool AutoSizeLastCol { get; set; }
      public bool CanSelectColumn { get; set; }
      public bool CanSelectSubItem { get; set; }
      public bool CanShowHeaderContextMenu { get; set; }
      public Font CategoryFont { get; set; }
      public bool CenterDraw { get; set; }
      public bool ChangeSelectionOnRightClick { get; set; }
      public ColumnHeaderEx CollapseExpandColumn { get; set; }
      public bool ComboBoxAutoSuggest { get; set; }
      public int DefaultImageColumn { get; set; }
      public int DefaultImageColumnIndex { get; set; }
      public int DefaultInlineEditColumnIndex { get; set; }
      public bool DefaultShowFiltering { get; set; }
      public bool DesignProp { get; set; }
      public string DisplayMessage { get; set; }
      public bool DoubleBuffer { get; set; }
      public bool DrawGrid { get; set; }
      public bool EnableClipboardCopying { get; set; }
      public bool EnableContextMenu { get; set; }
      public bool EnableDrag { get; set; }
      public bool EnableRename { get; set; }
      public bool EnableShowInView { get; set; }
      public bool EnableShowInViewColor { get; set; }
      public bool EnableSubitemSelection { get; set; }
      public bool EndDrag { get; set; }
      public bool EndTrack { get; set; }
      public bool EscapeEdit { get; set; }
      public bool HasEmbeddedControls { get; set; }
      public bool HasFilterControl { get; set; }
      public string HeaderColumnsWidthProp { get; set; }
      public int HeaderControlHeight { get; set; }
      public int HeaderControlIntegral { get; set; }
      public HeaderDrawStyle HeaderDrawStyle { get; set; }
      public bool InitialExpandState { get; set; }
      public bool InsertItems { get; set; }
      public bool IntegralHeight { get; set; }
      public int ItemHeight { get; set; }
      public bool MatrixView { get; set; }
      public int MaxLengthInlineEditing { get; set; }
      public bool PropagateCheckboxStates { get; set; }
      public bool RemoveSelectionOnClick { get; set; }
      public bool RemovingItems { get; set; }
      public bool SavePropWhenDestroyed { get; set; }
      public bool SavePropWhenModified { get; set; }
      public bool ShowLines { get; set; }
      public string SortedColumnProp { get; set; }
      public int SubitemSelectionIndex { get; set; }
      public bool TopLevelContextMenu { get; set; }
      public bool UseDefaultLinkColor { get; set; }
      public bool UseHeaderFont { get; set; }
      public bool UseInitialExpandState { get; set; }

      #endregion
   }
}
