/*
 * Shows events from a per-service task and event cache as rows in a list, keeping only the events
 * that match the selected inventory node, with a details pane docked below the list. Assigning
 * SelectNode moves the cache subscription to the node's service and rebuilds the list. Cache
 * notifications then arrive in OnEventUpdate, which rebuilds the list, appends filtered events or
 * removes rows by event key. Each row is filled by AddSubItems across five columns, and selecting
 * one row shows that event in the details pane.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Management;
using System.Windows.Forms;

using EvteTo.CustomControls;
using Vmomi.Event;
using VpxClientCommon;
using VpxClientCommon.Util;
using VirtualInfrastructure;
using pellaZa.Common;
using pellaZa.Common.Controls;
using torveTia;
using static Vmomi.Event.EventDescription;

namespace pellaZa {
	public class EventView : ViewData {
		private DetailsTaskView m_detailsView;
		private Splitter mSplitter;
		/// <summary>
		/// Maps each shown event's Key to its ListViewItem so Remove updates can find the row; it
		/// is cleared whenever the list is emptied and also serves as the lock for update handling.
		/// </summary>
		private HybridDictionary m_dictionary;
		private TaskEventCache mCache;
		private InventoryTreeNode mSelectNode = null;

		public InventoryTreeNode SelectNode {
			get {
				return mSelectNode;
			}
			// Null nodes, the current node and nodes without a managed object are ignored. The
			// handler is detached from the old cache before mCache is replaced, so the previous
			// service's cache stops calling this view; InitListView runs after subscribing.
			set {
				if (value == null || value == mSelectNode || value.ManagedObject == null) {
					return;
				}

				if (mSelectNode != null) {
					mCache.EventUpdateListener -= new TaskEventCacheChangedHandler(OnEventUpdate);
				}
				
				mSelectNode = value;
				m_detailsView.SelectedNode = mSelectNode;
				mCache = TaskEventCacheManager.Instance.GetTaskEventCache(mSelectNode.Owner.Service.VCService);
				mCache.EventUpdateListener += new TaskEventCacheChangedHandler(OnEventUpdate);
				InitListView();
			}
		}

		public EventView()
		{
			InitializeComponent();
			CreateDetailsEventView();
			AddColumnImages();
			mEventList.ItemSelectionChangedEx += new ItemSelectionChangedExEventHandler(OnItemSelectionChangedEx);
			mColumnTime.SortOrder = SortOrder.Descending;
			// Initial capacity 100, case-sensitive keys; keys here are integer event keys.
			this.m_dictionary = new HybridDictionary(100, false);
		}

		private void CreateDetailsEventView()
		{
			m_detailsView= new DetailsTaskView();
			m_detailsView.HeaderLabel.Caption = PluginResource.DetailsEventView_EventDetails;
			m_detailsView.Dock = DockStyle.Bottom;

			mSplitter = new Splitter();
			mSplitter.Dock = DockStyle.Bottom;
			mSplitter.MinSize = m_detailsView.HeaderLabel.Height;
			mSplitter.SplitterMoved += new SplitterEventHandler(OnSplitterMoved);
			m_detailsView.HeaderLabel.HeaderLabelClosed += new HeaderLabelClosedEventHandler(OnHeaderLabelClosed);

			this.Controls.Add(mSplitter);
			this.Controls.Add(m_detailsView);
		}

		/// <summary>
		/// The list, the details pane and the key map are cleared together so the map never points
		/// at rows that are no longer listed.
		/// </summary>
		private void RemoveItems(bool updateCache)
		{
			this.mEventList.RemoveItems(updateCache);
			this.m_detailsView.RemoveDetails();
			this.m_dictionary.Clear();
		}

		/// <summary>
		/// A null event list from the cache leaves the current rows untouched; otherwise the list
		/// is emptied and refilled with only the events that pass EventFilter.
		/// </summary>
		private void InitListView()
		{
			List<Event> events = mCache.GetAllEvent();
			if (events == null) {
				return;
			}

			this.mEventList.BeginUpdate();
			RemoveItems(true);

			//Defer sorting until all items of the initial import are added
			IComparer listViewItemSorter = this.mEventList.ListViewItemSorter;
			bool asyncSource = false;
			// With a sorted column and more than 10 events, the sorter is detached while adding,
			// so 50 events are sorted once at the end instead of on every insert.
			if (this.mEventList.GetSortedColumnIndex() != -1 && events.Count > 10) {
				this.mEventList.ListViewItemSorter = null;
				asyncSource = true;
			}

			foreach (Event e in events) {
				if (this.EventFilter(e)) {
					this.AddItemIntoListView(e);
				}
		  }

			if(asyncSource) {
				this.mEventList.ListViewItemSorter = listViewItemSorter;
				this.mEventList.Sort();
			}

			this.mEventList.EndUpdate();
		}

		/// <summary>
		/// Enter rebuilds the whole list, Add appends the new events that pass the filter, and
		/// Remove deletes rows by event key. A key with no row, such as an event the filter
		/// rejected, is skipped.
		/// </summary>
		private void OnEventUpdate(UpdateArgs args)
		{
			lock (m_dictionary) {
				if (args.Op_ == Op.Enter) {
					InitListView();
				} else if (args.Op_ == Op.Add) {
					this.mEventList.BeginUpdate();
					foreach (object o in (ArrayObject)args.update) {
						Event e = o as Event;
						if (EventFilter(e)) {
							AddItemIntoListView(e);
						}
					}
					this.mEventList.EndUpdate();
				} else if (args.Op_ == Op.Remove) {
					foreach (Event e in (ArrayObject)args.update) {
						int eventKey = e.Key;
						ListViewItem lvi = (ListViewItem)m_dictionary[eventKey];
						if (lvi != null) {
							this.mEventList.Items.Remove(lvi);
							m_dictionary.Remove(eventKey);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only events whose ChangeTag starts with the prefix pass. The root node accepts all of
		/// them; other node types apart from virtual machines and hosts accept them too. Fields are
		/// split on newlines: a virtual machine needs at least 5 fields with field 3 equal to its
		/// Id, and a host needs more than 2 with field 2 equal to its Id. For example, a five-field
		/// tag with "h1" in field 2 and "vm7" in field 3 matches host h1 and machine vm7. Any
		/// exception rejects the event.
		/// </summary>
		private bool EventFilter(Event eventInfo)
		{
			try {
				if (eventInfo.ChangeTag == null) {
					return false;
				}

				if (eventInfo.ChangeTag.StartsWith("com.evteto.xhm")) {
						if (mSelectNode is RootNode) {
							return true;
						}

						string[] array = eventInfo.ChangeTag.Split('\n');
						if (mSelectNode is VirtualMachineNode) {
							if (array.Length < 5) {
								return false;
							}

							if (mSelectNode.ManagedObject.Id.Equals(array[3])) {
								return true;
							} else {
								return false;
							}
						} else if (mSelectNode is HostSystemNode) {
							if (array.Length > 2) {
								if (mSelectNode.ManagedObject.Id.Equals(array[2])) {
									return true;
								} else {
									return false;
								}
							} else {
								return false;
							}
						} else {
							return true;
						}
				} else {
					return false;
				}
			} catch (Exception) {
				return false;
			}
		}

		private void AddItemIntoListView(Event eventinfo)
		{
			ListViewItem lvi = new ListViewItem();
			lvi.Tag = mEventList.CreateItemInfo(eventinfo); 

			// Add throws on a key already present, so an event key seen twice stops here before
			// its row joins the list.
			m_dictionary.Add(eventinfo.Key, lvi);

			AddSubItems(lvi, eventinfo);
			this.mEventList.Items.Add(lvi);
		}

		/// <summary>
		/// Returns false after logging if any step throws; AddItemIntoListView ignores the result
		/// and still adds the row.
		/// </summary>
		public bool AddSubItems(System.Windows.Forms.ListViewItem item, object obj)			
		{
			 try
			 {
				 VmomiSupport.VcService vcService = this.mSelectNode.Owner.Service.VCService;
				 Event e = (Event) obj;
				 EventDetail ed = vcService.EntityDescriptions.GetEventDescription(e);
				 string eventDescription = null;
				 string eventCategoryLabel = null;
				 EventCategory? category = null;
				 if ( ed != null )
				 {
					 eventDescription = FormatEventDescription(e, ed);
					 eventCategoryLabel = ed.Category;
					 category = vcService.EntityDescriptions.GetEventCategory(eventCategoryLabel);
				 }
				 else
				 {
				   if(e is ExtendedEvent) 
				   {
					   ExtendedEvent e_ex = e as ExtendedEvent;
					   eventDescription = (e_ex.FullFormattedMessage != null ? e_ex.FullFormattedMessage : e_ex.Message != null ? e_ex.Message : e_ex.EventTypeId);
				   }
				   else if(e is EventEx) 
				   {
					   EventEx e_ex = e as EventEx;
					   eventDescription = e_ex.FullFormattedMessage != null ? e_ex.FullFormattedMessage : e_ex.EventTypeId;
				   }
				   eventDescription = eventDescription != null ? eventDescription : e.GetType().ToString();
				   // Category is only set in the branch above, so here it always becomes error and
				   // gets its localized label.
				   category = category == null ? EventCategory.error : category;
				   eventCategoryLabel = eventCategoryLabel != null ? eventCategoryLabel : vcService.EntityDescriptions.GetLocalizedEventCategoryLabel((EventCategory)category);
				 }
				 TextObject Description = this.mEventList.AddTextSubItem(item, "", 0, eventDescription);			
				 Description.ImageIndex = 0;
				 
				 TextObject type = mEventList.AddTextSubItem(item, "", 1, eventCategoryLabel);
				 // The index selects one of the three images added to the Type column in
				 // AddColumnImages.
				 type.ImageIndex = GetTypeImageIndex(category);

				 // Subitem 2 holds the time text, which OnItemSelectionChangedEx reads back.
				 mEventList.AddSubItemEx(item, e.CreatedTime.ToString(), e.CreatedTime);
				 // The target cell starts empty and is filled only when the change tag yields a
				 // name.
				 TextObject targetTxt = mEventList.AddTextSubItem(item, "", 3, "");

				 SetTargetColumnText(item, targetTxt, e);
				 mEventList.AddSimpleTextSubItem(item, "", 4, e.UserName);
				 return true;
			 }
			 catch (Exception ex)
			 {
				 Log.Trace(ex,"listerror");
			 }
			 return false;
		}

		/// <summary>
		/// For ExtendedEvent and EventEx the full formatted message is used as is, or empty if
		/// null. Other events get ed.FullFormat expanded by the helper. Newlines become spaces so
		/// each description stays on one row.
		/// </summary>
		private string FormatEventDescription(Event e, EventDetail ed) {
			string msg = "";

			if(e is ExtendedEvent || e is EventEx) {
				if(e.FullFormattedMessage != null) {
					msg = e.FullFormattedMessage;
				}
				if (msg.Length > 0) {
					//convert new line to space
					pellaZa.Common.Helper.ReplaceNewLine(ref msg, ' ');
				}
				return msg;
			}

			if (msg == null || msg.Length ==0) {
				msg = ed.FullFormat; 
			}
			if(msg != null && msg.Length > 0) {
				msg = pellaZa.Common.Helper.FormatEventDescription(e, msg, this.mSelectNode.Owner.Service.VCService); 
			} 
			if (msg == null) {
				msg = "";
			}
			if (msg.Length > 0) {
				//convert new line to space
				pellaZa.Common.Helper.ReplaceNewLine(ref msg, ' ');
			}
			return msg;
		}

		static void SetTargetColumnText(ListViewItem item, TextObject targetTxt, Event e)
		{
			string targetName = GetTargetName(e);
			if (!string.IsNullOrEmpty(targetName)) {
				// The name is unescaped and then written both to the TextObject and to subitem 3.
				targetName = VpxClientCommon.Util.Helper.UnescapeSpecialCharacters(targetName);
				targetTxt.TextList[0] = targetName;
				item.SubItems[3].Text = targetTxt.TextList[0];
				targetTxt.ImageIndex = -1;
			}
		}

		private static string GetTargetName(Event e) {
			string tag = e.ChangeTag;
			if (tag == null || !tag.StartsWith("com.evteto.xhm")) {
				return null;
			}

			string[] array = tag.Split('\n');

			// The target name is the last field for two- and four-field tags. Any other count
			// reads field 4 when present, and a tag with one or three fields gives no name.
			if (array.Length == 2) {
				return array[1];
			} else if (array.Length == 4) {
				return array[3];
			} else if (array.Length > 4) {
				return array[4];
			} else {
				return null;
			}
		}
		/// <summary>
		/// Details are always cleared first. They are shown again only while the pane is open, the
		/// item is selected and exactly one item is selected, taking the Type text, user (subitem
		/// 4), time (subitem 2) and target from the row.
		/// </summary>
		private void OnItemSelectionChangedEx(ItemSelectionChangedEventArgs e)
		{
			try {
				m_detailsView.RemoveDetails();

				if (!m_detailsView.HeaderLabel.Closed && e.IsSelected && this.mEventList.MultipleItemsSelection()==1) {
					ListViewItem lvi = e.Item;
					string eventTime = lvi.SubItems[2].Text;
					string target = mEventList.GetColumnText(lvi, mColumnTarget.Index);
					Event eventInfo = (Event)((ItemInfo)lvi.Tag).Tag;
					m_detailsView.ShowEvent(eventInfo, mEventList.GetColumnText(lvi, 1),lvi.SubItems[4].Text,eventTime, null, target);
				}
			} catch (Exception ex) {
				Dialogs.ShowException(ex);
			}
	  }
	  
	  private void OnSplitterMoved(object sender, SplitterEventArgs e)
	  {
		  this.m_detailsView.HeaderLabel.ParentSizeChanged();
	  }

	  /// <summary>
	  /// Re-runs the selection handler with the list's last selection args; with the header now
	  /// closed, this only clears the details.
	  /// </summary>
	  private void OnHeaderLabelClosed()
	  {
		  this.OnItemSelectionChangedEx(this.mEventList.ItemSelectionChangedEventArgs);
	  }

	  /// <summary>
	  /// The Type column images are added in the order info, warning, alert, giving indices 0, 1
	  /// and 2 for GetTypeImageIndex.
	  /// </summary>
	  private void AddColumnImages()
	  {
		  //Column 1
		  this.mColumnDescription.AddColumnImage(PluginResource.icon_Events);
		  this.mColumnDescription.ColumnImageCount = 1;

		  // Column 2
		  mColumnType.AddColumnImage(PluginResource.icon_info);
		  mColumnType.AddColumnImage(PluginResource.icon_warning);
		  mColumnType.AddColumnImage(PluginResource.icon_alert);
		  mColumnType.ColumnImageCount = 3;
	  }

		/// <summary>
		/// No category or any category other than info, user or warning, including error, maps to 2
		/// (alert); info and user map to 0 and warning maps to 1.
		/// </summary>
		private static int GetTypeImageIndex(Vmomi.Event.EventDescription.EventCategory? category) {
			if (!category.HasValue) {
				return 2;
			}
			switch (category.GetValueOrDefault()) {
			case EventCategory.info:
			case EventCategory.user:
				return 0;
			case EventCategory.warning:
				return 1;
			default:
				return 2;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Detaching the handler stops the cache from holding this view or calling it after
			// disposal.
			if (disposing && mCache != null) {
				mCache.EventUpdateListener -= new TaskEventCacheChangedHandler(OnEventUpdate);
			}
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.mEventList = new EvteTo.CustomControls.ListViewEx();
			this.mColumnDescription = new EvteTo.CustomControls.ColumnHeaderEx();
			this.mColumnType = new EvteTo.CustomControls.ColumnHeaderEx();
			this.mColumnTime = new EvteTo.CustomControls.ColumnHeaderEx();
			this.mColumnTarget = new EvteTo.CustomControls.ColumnHeaderEx();
			this.mColumnUser = new EvteTo.CustomControls.ColumnHeaderEx();
			this.SuspendLayout();
			// 
			// mEventList
			// 
			this.mEventList.AllowColumnReorder = true;
			this.mEventList.AlwaysFireBeforeAfterSelectEvent = false;
			this.mEventList.AntiAliasedText = false;
			this.mEventList.ApplyMultiSelectionChanges = false;
			this.mEventList.AutoResizeVertical = false;
			this.mEventList.AutoSizeColumn = false;
			this.mEventList.AutoSizeLastCol = false;
			this.mEventList.CacheFilteredItems = false;
			this.mEventList.CanSelectColumn = true;
			this.mEventList.CanSelectSubItem = true;
			this.mEventList.CanShowHeaderContextMenu = true;
			this.mEventList.CategoryFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.mEventList.CenterDraw = true;
			this.mEventList.ChangeSelectionOnRightClick = true;
			this.mEventList.CollapseExpandColumn = null;
			this.mEventList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.mColumnDescription,
            this.mColumnType,
            this.mColumnTime,
            this.mColumnTarget,
            this.mColumnUser});
			this.mEventList.ColumnsEx.Add(this.mColumnDescription);
			this.mEventList.ColumnsEx.Add(this.mColumnType);
			this.mEventList.ColumnsEx.Add(this.mColumnTime);
			this.mEventList.ColumnsEx.Add(this.mColumnTarget);
			this.mEventList.ColumnsEx.Add(this.mColumnUser);
			this.mEventList.ComboBoxAutoSuggest = false;
			this.mEventList.DefaultFilterColumns = null;
			this.mEventList.DefaultImageColumn = 0;
			this.mEventList.DefaultImageColumnIndex = -1;
			this.mEventList.DefaultInlineEditColumnIndex = -1;
			this.mEventList.DefaultShowFiltering = false;
			this.mEventList.DesignProp = true;
			this.mEventList.DisplayMessage = "";
			this.mEventList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.mEventList.DoubleBuffer = true;
			this.mEventList.DrawGrid = false;
			this.mEventList.EnableClipboardCopying = true;
			this.mEventList.EnableContextMenu = true;
			this.mEventList.EnableDelete = false;
			this.mEventList.EnableDrag = true;
			this.mEventList.EnableRename = true;
			this.mEventList.EnableSetRedraw = true;
			this.mEventList.EnableShowInView = false;
			this.mEventList.EnableShowInViewColor = false;
			this.mEventList.EnableSubitemSelection = false;
			this.mEventList.EndDrag = false;
			this.mEventList.EndTrack = false;
			this.mEventList.EscapeEdit = false;
			this.mEventList.FullRowSelect = true;
			this.mEventList.HasEmbeddedControls = false;
			this.mEventList.HasFilterControl = false;
			this.mEventList.HeaderColumnsWidthProp = "";
			this.mEventList.HeaderControlHeight = 17;
			this.mEventList.HeaderControlIntegral = 1;
			this.mEventList.HeaderDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Auto;
			this.mEventList.InitialExpandState = true;
			this.mEventList.InsertItems = false;
			this.mEventList.IntegralHeight = false;
			this.mEventList.ItemHeight = 17;
			this.mEventList.Loading = false;
			this.mEventList.Location = new System.Drawing.Point(0, 0);
			this.mEventList.MatrixView = false;
			this.mEventList.MaxLengthInlineEditing = 80;
			this.mEventList.Name = "mEventList";
			this.mEventList.PropagateCheckboxStates = true;
			this.mEventList.RemoveSelectionOnClick = true;
			this.mEventList.RemovingItems = false;
			this.mEventList.SavePropWhenDestroyed = false;
			this.mEventList.SavePropWhenModified = true;
			this.mEventList.ShowLines = false;
			this.mEventList.Size = new System.Drawing.Size(539, 239);
			this.mEventList.SortedColumnProp = "";
			this.mEventList.SubitemSelectionIndex = -1;
			this.mEventList.TabIndex = 0;
			this.mEventList.TopLevelContextMenu = true;
			this.mEventList.UseCompatibleStateImageBehavior = false;
			this.mEventList.UseDefaultLinkColor = true;
			this.mEventList.UseHeaderFont = true;
			this.mEventList.UseInitialExpandState = true;
			this.mEventList.View = System.Windows.Forms.View.Details;
			// 
			// mColumnDescription
			// 
			this.mColumnDescription.AllowDuplicateText = true;
			this.mColumnDescription.AntiAliasedText = false;
			this.mColumnDescription.CanCollapseExpand = false;
			this.mColumnDescription.CanDisposeFont = true;
			this.mColumnDescription.CanDrag = true;
			this.mColumnDescription.CanEdit = false;
			this.mColumnDescription.CanEditMultiSelect = false;
			this.mColumnDescription.CanResize = true;
			this.mColumnDescription.CanShowHide = true;
			this.mColumnDescription.CanSort = true;
			this.mColumnDescription.CheckBoxImage = null;
			this.mColumnDescription.CheckBoxImageCount = 5;
			this.mColumnDescription.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
			this.mColumnDescription.CheckBoxTransparentColor = System.Drawing.Color.Empty;
			this.mColumnDescription.CollapseExpandImage = null;
			this.mColumnDescription.CollapseExpandImageCount = 2;
			this.mColumnDescription.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
			this.mColumnDescription.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Auto;
			this.mColumnDescription.ColumnImage = null;
			this.mColumnDescription.ColumnImageCount = 1;
			this.mColumnDescription.ColumnImageCountEx = 1;
			this.mColumnDescription.ColumnImageEx = null;
			this.mColumnDescription.ColumnStyle = EvteTo.CustomControls.ColumnStyle.ImageText;
			this.mColumnDescription.Custom = false;
			this.mColumnDescription.Disabled = false;
			this.mColumnDescription.HasCheckBox = false;
			this.mColumnDescription.HasMultiLineText = false;
			this.mColumnDescription.HasRadioButton = false;
			this.mColumnDescription.HdrColumnImageCount = 1;
			this.mColumnDescription.HdrImageIndex = 0;
			this.mColumnDescription.HeaderImage = null;
			this.mColumnDescription.Hidden = false;
			this.mColumnDescription.ImageOffset = 4;
			this.mColumnDescription.IntegralHeight = false;
			this.mColumnDescription.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
			this.mColumnDescription.LinkColor = System.Drawing.Color.Blue;
			this.mColumnDescription.LinkLabel = false;
			this.mColumnDescription.RadioButtonImage = null;
			this.mColumnDescription.RadioButtonImageCount = 6;
			this.mColumnDescription.RadioButtonTransparentColor = System.Drawing.Color.Empty;
			this.mColumnDescription.Selected = false;
			this.mColumnDescription.SortOrder = System.Windows.Forms.SortOrder.None;
			this.mColumnDescription.TagEx = null;
			this.mColumnDescription.Text = "Description";
			this.mColumnDescription.TextBoxType = EvteTo.CustomControls.TextBoxType.None;
			this.mColumnDescription.TextEx = "";
			this.mColumnDescription.TextWrap = false;
			this.mColumnDescription.ToolTip = null;
			this.mColumnDescription.TransparentColor = System.Drawing.Color.Empty;
			this.mColumnDescription.ValidateValue = false;
			this.mColumnDescription.Width = 290;
			this.mColumnDescription.WidthEx = 60;
			// 
			// mColumnType
			// 
			this.mColumnType.AllowDuplicateText = true;
			this.mColumnType.AntiAliasedText = false;
			this.mColumnType.CanCollapseExpand = false;
			this.mColumnType.CanDisposeFont = true;
			this.mColumnType.CanDrag = true;
			this.mColumnType.CanEdit = false;
			this.mColumnType.CanEditMultiSelect = false;
			this.mColumnType.CanResize = true;
			this.mColumnType.CanShowHide = true;
			this.mColumnType.CanSort = true;
			this.mColumnType.CheckBoxImage = null;
			this.mColumnType.CheckBoxImageCount = 5;
			this.mColumnType.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
			this.mColumnType.CheckBoxTransparentColor = System.Drawing.Color.Empty;
			this.mColumnType.CollapseExpandImage = null;
			this.mColumnType.CollapseExpandImageCount = 2;
			this.mColumnType.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
			this.mColumnType.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Auto;
			this.mColumnType.ColumnImage = null;
			this.mColumnType.ColumnImageCount = 1;
			this.mColumnType.ColumnImageCountEx = 1;
			this.mColumnType.ColumnImageEx = null;
			this.mColumnType.ColumnStyle = EvteTo.CustomControls.ColumnStyle.ImageText;
			this.mColumnType.Custom = false;
			this.mColumnType.Disabled = false;
			this.mColumnType.HasCheckBox = false;
			this.mColumnType.HasMultiLineText = false;
			this.mColumnType.HasRadioButton = false;
			this.mColumnType.HdrColumnImageCount = 1;
			this.mColumnType.HdrImageIndex = 0;
			this.mColumnType.HeaderImage = null;
			this.mColumnType.Hidden = false;
			this.mColumnType.ImageOffset = 4;
			this.mColumnType.IntegralHeight = false;
			this.mColumnType.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
			this.mColumnType.LinkColor = System.Drawing.Color.Blue;
			this.mColumnType.LinkLabel = false;
			this.mColumnType.RadioButtonImage = null;
			this.mColumnType.RadioButtonImageCount = 6;
			this.mColumnType.RadioButtonTransparentColor = System.Drawing.Color.Empty;
			this.mColumnType.Selected = false;
			this.mColumnType.SortOrder = System.Windows.Forms.SortOrder.None;
			this.mColumnType.TagEx = null;
			this.mColumnType.Text = "Type";
			this.mColumnType.TextBoxType = EvteTo.CustomControls.TextBoxType.None;
			this.mColumnType.TextEx = "";
			this.mColumnType.TextWrap = false;
			this.mColumnType.ToolTip = null;
			this.mColumnType.TransparentColor = System.Drawing.Color.Empty;
			this.mColumnType.ValidateValue = false;
			this.mColumnType.Width = 100;
			this.mColumnType.WidthEx = 60;
			// 
			// mColumnTime
			// 
			this.mColumnTime.AllowDuplicateText = true;
			this.mColumnTime.AntiAliasedText = false;
			this.mColumnTime.CanCollapseExpand = false;
			this.mColumnTime.CanDisposeFont = true;
			this.mColumnTime.CanDrag = true;
			this.mColumnTime.CanEdit = false;
			this.mColumnTime.CanEditMultiSelect = false;
			this.mColumnTime.CanResize = true;
			this.mColumnTime.CanShowHide = true;
			this.mColumnTime.CanSort = true;
			this.mColumnTime.CheckBoxImage = null;
			this.mColumnTime.CheckBoxImageCount = 5;
			this.mColumnTime.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
			this.mColumnTime.CheckBoxTransparentColor = System.Drawing.Color.Empty;
			this.mColumnTime.CollapseExpandImage = null;
			this.mColumnTime.CollapseExpandImageCount = 2;
			this.mColumnTime.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
			this.mColumnTime.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Auto;
			this.mColumnTime.ColumnImage = null;
			this.mColumnTime.ColumnImageCount = 1;
			this.mColumnTime.ColumnImageCountEx = 1;
			this.mColumnTime.ColumnImageEx = null;
			this.mColumnTime.ColumnStyle = EvteTo.CustomControls.ColumnStyle.ImageText;
			this.mColumnTime.Custom = false;
			this.mColumnTime.Disabled = false;
			this.mColumnTime.HasCheckBox = false;
			this.mColumnTime.HasMultiLineText = false;
			this.mColumnTime.HasRadioButton = false;
			this.mColumnTime.HdrColumnImageCount = 1;
			this.mColumnTime.HdrImageIndex = 0;
			this.mColumnTime.HeaderImage = null;
			this.mColumnTime.Hidden = false;
			this.mColumnTime.ImageOffset = 4;
			this.mColumnTime.IntegralHeight = false;
			this.mColumnTime.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
			this.mColumnTime.LinkColor = System.Drawing.Color.Blue;
			this.mColumnTime.LinkLabel = false;
			this.mColumnTime.RadioButtonImage = null;
			this.mColumnTime.RadioButtonImageCount = 6;
			this.mColumnTime.RadioButtonTransparentColor = System.Drawing.Color.Empty;
			this.mColumnTime.Selected = false;
			this.mColumnTime.SortOrder = System.Windows.Forms.SortOrder.None;
			this.mColumnTime.TagEx = null;
			this.mColumnTime.Text = "Date Time";
			this.mColumnTime.TextBoxType = EvteTo.CustomControls.TextBoxType.None;
			this.mColumnTime.TextEx = "";
			this.mColumnTime.TextWrap = false;
			this.mColumnTime.ToolTip = null;
			this.mColumnTime.TransparentColor = System.Drawing.Color.Empty;
			this.mColumnTime.ValidateValue = false;
			this.mColumnTime.Width = 160;
			this.mColumnTime.WidthEx = 60;
			// 
			// mColumnTarget
			// 
			this.mColumnTarget.AllowDuplicateText = true;
			this.mColumnTarget.AntiAliasedText = false;
			this.mColumnTarget.CanCollapseExpand = false;
			this.mColumnTarget.CanDisposeFont = true;
			this.mColumnTarget.CanDrag = true;
			this.mColumnTarget.CanEdit = false;
			this.mColumnTarget.CanEditMultiSelect = false;
			this.mColumnTarget.CanResize = true;
			this.mColumnTarget.CanShowHide = true;
			this.mColumnTarget.CanSort = true;
			this.mColumnTarget.CheckBoxImage = null;
			this.mColumnTarget.CheckBoxImageCount = 5;
			this.mColumnTarget.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
			this.mColumnTarget.CheckBoxTransparentColor = System.Drawing.Color.Empty;
			this.mColumnTarget.CollapseExpandImage = null;
			this.mColumnTarget.CollapseExpandImageCount = 2;
			this.mColumnTarget.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
			this.mColumnTarget.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Auto;
			this.mColumnTarget.ColumnImage = null;
			this.mColumnTarget.ColumnImageCount = 1;
			this.mColumnTarget.ColumnImageCountEx = 1;
			this.mColumnTarget.ColumnImageEx = null;
			this.mColumnTarget.ColumnStyle = EvteTo.CustomControls.ColumnStyle.ImageText;
			this.mColumnTarget.Custom = false;
			this.mColumnTarget.Disabled = false;
			this.mColumnTarget.HasCheckBox = false;
			this.mColumnTarget.HasMultiLineText = false;
			this.mColumnTarget.HasRadioButton = false;
			this.mColumnTarget.HdrColumnImageCount = 1;
			this.mColumnTarget.HdrImageIndex = 0;
			this.mColumnTarget.HeaderImage = null;
			this.mColumnTarget.Hidden = false;
			this.mColumnTarget.ImageOffset = 4;
			this.mColumnTarget.IntegralHeight = false;
			this.mColumnTarget.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
			this.mColumnTarget.LinkColor = System.Drawing.Color.Blue;
			this.mColumnTarget.LinkLabel = false;
			this.mColumnTarget.RadioButtonImage = null;
			this.mColumnTarget.RadioButtonImageCount = 6;
			this.mColumnTarget.RadioButtonTransparentColor = System.Drawing.Color.Empty;
			this.mColumnTarget.Selected = false;
			this.mColumnTarget.SortOrder = System.Windows.Forms.SortOrder.None;
			this.mColumnTarget.TagEx = null;
			this.mColumnTarget.Text = "Target";
			this.mColumnTarget.TextBoxType = EvteTo.CustomControls.TextBoxType.None;
			this.mColumnTarget.TextEx = "";
			this.mColumnTarget.TextWrap = false;
			this.mColumnTarget.ToolTip = null;
			this.mColumnTarget.TransparentColor = System.Drawing.Color.Empty;
			this.mColumnTarget.ValidateValue = false;
			this.mColumnTarget.Width = 100;
			this.mColumnTarget.WidthEx = 60;
			// 
			// mColumnUser
			// 
			this.mColumnUser.AllowDuplicateText = true;
			this.mColumnUser.AntiAliasedText = false;
			this.mColumnUser.CanCollapseExpand = false;
			this.mColumnUser.CanDisposeFont = true;
			this.mColumnUser.CanDrag = true;
			this.mColumnUser.CanEdit = false;
			this.mColumnUser.CanEditMultiSelect = false;
			this.mColumnUser.CanResize = true;
			this.mColumnUser.CanShowHide = true;
			this.mColumnUser.CanSort = true;
			this.mColumnUser.CheckBoxImage = null;
			this.mColumnUser.CheckBoxImageCount = 5;
			this.mColumnUser.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
			this.mColumnUser.CheckBoxTransparentColor = System.Drawing.Color.Empty;
			this.mColumnUser.CollapseExpandImage = null;
			this.mColumnUser.CollapseExpandImageCount = 2;
			this.mColumnUser.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
			this.mColumnUser.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.Auto;
			this.mColumnUser.ColumnImage = null;
			this.mColumnUser.ColumnImageCount = 1;
			this.mColumnUser.ColumnImageCountEx = 1;
			this.mColumnUser.ColumnImageEx = null;
			this.mColumnUser.ColumnStyle = EvteTo.CustomControls.ColumnStyle.ImageText;
			this.mColumnUser.Custom = false;
			this.mColumnUser.Disabled = false;
			this.mColumnUser.HasCheckBox = false;
			this.mColumnUser.HasMultiLineText = false;
			this.mColumnUser.HasRadioButton = false;
			this.mColumnUser.HdrColumnImageCount = 1;
			this.mColumnUser.HdrImageIndex = 0;
			this.mColumnUser.HeaderImage = null;
			this.mColumnUser.Hidden = false;
			this.mColumnUser.ImageOffset = 4;
			this.mColumnUser.IntegralHeight = false;
			this.mColumnUser.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
			this.mColumnUser.LinkColor = System.Drawing.Color.Blue;
			this.mColumnUser.LinkLabel = false;
			this.mColumnUser.RadioButtonImage = null;
			this.mColumnUser.RadioButtonImageCount = 6;
			this.mColumnUser.RadioButtonTransparentColor = System.Drawing.Color.Empty;
			this.mColumnUser.Selected = false;
			this.mColumnUser.SortOrder = System.Windows.Forms.SortOrder.None;
			this.mColumnUser.TagEx = null;
			this.mColumnUser.Text = "User";
			this.mColumnUser.TextBoxType = EvteTo.CustomControls.TextBoxType.None;
			this.mColumnUser.TextEx = "";
			this.mColumnUser.TextWrap = false;
			this.mColumnUser.ToolTip = null;
			this.mColumnUser.TransparentColor = System.Drawing.Color.Empty;
			this.mColumnUser.ValidateValue = false;
			this.mColumnUser.Width = 100;
			this.mColumnUser.WidthEx = 60;
			// 
			// EventView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.mEventList);
			this.Name = "EventView";
			this.Size = new System.Drawing.Size(539, 239);
			this.ResumeLayout(false);

		}
		#endregion

		private ListViewEx mEventList;
		private ColumnHeaderEx mColumnDescription;
		private ColumnHeaderEx mColumnType;
		private ColumnHeaderEx mColumnTime;
		private ColumnHeaderEx mColumnTarget;
		private ColumnHeaderEx mColumnUser;
		private IContainer components;
	}
}
