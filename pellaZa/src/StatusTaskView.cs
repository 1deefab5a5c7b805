/*
 * Shows the tasks from a per-server task cache that match the selected inventory node, in a list
 * with a details pane below it. Setting SelectNode moves the cache subscription to the node's
 * service and rebuilds the list through InitListView. After that, OnTaskUpdate applies adds,
 * updates and removals as the cache reports them. m_dictionary maps each task key to its row so
 * updates and removals can find it, and it is cleared together with the rows. AddSubItems builds
 * sub-items in a fixed position order that UpdateItem later reads by index, and selecting exactly
 * one row fills the details pane.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VirtualInfrastructure;
using EvteTo.CustomControls;
using VpxClientCommon;
using VpxClientCommon.Util;
using Vmomi;
using VmomiSupport;
using pellaZa;
using pellaZa.Common;
using pellaZa.Common.Controls;
using torveTia;
using ColumnStyle = EvteTo.CustomControls.ColumnStyle;

namespace pellaZa
{

	public class StatusTaskView : ViewData
	{

		/// <summary>
		/// Setting is ignored for null, for the current node, or for a node without a managed
		/// object, so the list is only rebuilt on a real change.
		/// </summary>
		public InventoryTreeNode SelectNode
		{
			get
			{
				return this.mSelectNode;
			}
			set
			{
				if (value == null || value == this.mSelectNode || value.ManagedObject == null)
				{
					return;
				}
				// mCache is only assigned once a node has been set, so the old subscription exists
				// only when a previous node does.
				if (this.mSelectNode != null)
				{
					this.mCache.TaskUpdateListener -= new TaskEventCacheChangedHandler(this.OnTaskUpdate);
				}
				this.mSelectNode = value;
				this.m_detailsView.SelectedNode = this.mSelectNode;
				// The new node may belong to another service, so its own cache replaces mCache
				// before the list is refilled from it.
				this.mCache = TaskEventCacheManager.Instance.GetTaskEventCache(this.mSelectNode.Owner.Service.VCService);
				this.mCache.TaskUpdateListener += new TaskEventCacheChangedHandler(this.OnTaskUpdate);
				this.InitListView();
			}
		}

		/// <summary>
		/// InitializeComponent must run first because CreateDetailsTaskView hooks the list's
		/// selection event and AddColumnImage fills columns that it creates; the dictionary starts
		/// at 100 entries with case-sensitive keys.
		/// </summary>
		public StatusTaskView()
		{
			this.InitializeComponent();
			this.CreateDetailsTaskView();
			this.AddColumnImage();
			this.m_dictionary = new HybridDictionary(100, false);
			this.m_columnTime.SortOrder = SortOrder.Descending;
		}

		/// <summary>
		/// Target images are added in the order GetTaskImageIndex returns: 0 for the root, 1 for a
		/// host, 2 for a virtual machine; the vCenter column's single image is index 0, set in
		/// AddSubItems.
		/// </summary>
		public void AddColumnImage()
		{
			this.m_columnTarget.AddColumnImage(PluginResource.VirtualCenter);
			this.m_columnTarget.AddColumnImage(PluginResource.host_connected_16x16);
			this.m_columnTarget.AddColumnImage(PluginResource.PowerOffVM16);
			this.m_columnTarget.ColumnImageCount = 3;

			this.m_columnVCenter.AddColumnImage(PluginResource.VirtualCenter);
			this.m_columnVCenter.ColumnImageCount = 1;
		}

		private void CreateDetailsTaskView()
		{
			this.m_detailsView = new DetailsTaskView();
			this.m_detailsView.HeaderLabel.Caption = PluginResource.DetailsTaskView_Task;
			this.m_detailsView.Dock = DockStyle.Bottom;
			this.mSplitter = new Splitter();
			this.mSplitter.Dock = DockStyle.Bottom;
			// A minimum size equal to the header height keeps the header label visible when the
			// splitter is dragged down.
			this.mSplitter.MinSize = this.m_detailsView.HeaderLabel.Height;
			this.mSplitter.SplitterMoved += new SplitterEventHandler(this.OnSplitterMoved);
			this.m_detailsView.HeaderLabel.HeaderLabelClosed += new HeaderLabelClosedEventHandler(this.OnHeaderLabelClosed);
			base.Controls.Add(this.mSplitter);
			base.Controls.Add(this.m_detailsView);
			this.m_statusTaskList.ItemSelectionChangedEx += new ItemSelectionChangedExEventHandler(this.OnItemSelectionChangedEx);
		}

		/// <summary>
		/// List rows, details and dictionary are cleared together so the dictionary never points at
		/// rows no longer shown.
		/// </summary>
		private void RemoveItems(bool updateCache)
		{
			this.m_statusTaskList.RemoveItems(updateCache);
			this.m_detailsView.RemoveDetails();
			this.m_dictionary.Clear();
		}

		/// <summary>
		/// A null task list returns early and leaves the current rows untouched.
		/// </summary>
		private void InitListView()
		{
			List<TaskInfoEx> list = this.mCache.GetAllTask();
			if (list == null)
			{
				return;
			}
			this.m_statusTaskList.BeginUpdate();
			this.RemoveItems(true);
			IComparer listViewItemSorter = this.m_statusTaskList.ListViewItemSorter;
			bool flag = false;
			// With a sorted column and more than 10 tasks, the sorter is detached while rows are
			// added and then restored for one Sort, e.g. 50 tasks sort once instead of on every
			// insert; 10 or fewer are inserted with the sorter in place.
			if (this.m_statusTaskList.GetSortedColumnIndex() != -1 && list.Count > 10)
			{
				this.m_statusTaskList.ListViewItemSorter = null;
				flag = true;
			}
			foreach (TaskInfoEx infoEx in list)
			{
				if (this.TaskFilter(infoEx))
				{
					this.AddItemIntoListView(infoEx);
				}
			}
			if (flag)
			{
				this.m_statusTaskList.ListViewItemSorter = listViewItemSorter;
				this.m_statusTaskList.Sort();
			}
			this.m_statusTaskList.EndUpdate();
		}

		/// <summary>
		/// Locking the dictionary keeps one update batch from interleaving with another while rows
		/// and keys change.
		/// </summary>
		private void OnTaskUpdate(UpdateArgs args)
		{
			lock (this.m_dictionary)
			{
				// Enter rebuilds the whole list from the cache, dropping every existing row and
				// its details.
				if (args.Op_ == Op.Enter)
				{
					this.InitListView();
				}
				else if (args.Op_ == Op.Add)
				{
					this.m_statusTaskList.BeginUpdate();
					foreach (object obj in ((ArrayObject)args.update))
					{
						TaskInfoEx info = obj as TaskInfoEx;
						if (this.TaskFilter(info))
						{
							this.AddItemIntoListView(info);
						}
					}
					this.m_statusTaskList.EndUpdate();
				}
				else if (args.Op_ == Op.Assign)
				{
					// Only rows already listed and still matching the filter are refreshed; a
					// matching task with no row is not added here.
					foreach (object obj2 in ((ArrayObject)args.update))
					{
						TaskInfoEx taskInfoEx = obj2 as TaskInfoEx;
						if (this.TaskFilter(taskInfoEx) && this.m_dictionary.Contains(taskInfoEx.info.Key))
						{
							ListViewItem listViewItem = (ListViewItem)this.m_dictionary[taskInfoEx.info.Key];
							// The Tag is replaced first because UpdateItem reads the TaskInfoEx
							// back out of it.
							listViewItem.Tag = this.m_statusTaskList.CreateItemInfo(taskInfoEx);
							this.UpdateItem(listViewItem);
						}
					}
				}
				else if (args.Op_ == Op.Remove)
				{
					// Removal skips the filter and works by key alone; keys with no row are
					// ignored.
					foreach (TaskInfoEx taskInfoEx2 in ((ArrayObject)args.update))
					{
						string key = taskInfoEx2.info.Key;
						if (this.m_dictionary.Contains(key))
						{
							ListViewItem item = (ListViewItem)this.m_dictionary[key];
							this.m_statusTaskList.Items.Remove(item);
							this.m_dictionary.Remove(key);
						}
					}
				}
			}
		}

		/// <summary>
		/// Root accepts every task, a virtual machine only tasks on itself, a host tasks on itself
		/// or whose parentId is the host, and any other node type nothing. Example: host id h1
		/// accepts a task with entityId v7 and parentId h1.
		/// </summary>
		private bool TaskFilter(TaskInfoEx info)
		{
			if (this.mSelectNode is RootNode)
			{
				return true;
			}
			string id = this.mSelectNode.ManagedObject.Id;
			if (this.mSelectNode is VirtualMachineNode)
			{
				if (id.Equals(info.entityId))
				{
					return true;
				}
				return false;
			}
			else
			{
				if (!(this.mSelectNode is HostSystemNode))
				{
					return false;
				}
				if (id.Equals(info.entityId) || id.Equals(info.parentId))
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// The key must not already be in the dictionary, since Add is used; the row is appended
		/// only after its sub-items exist.
		/// </summary>
		private void AddItemIntoListView(TaskInfoEx infoEx)
		{
			ListViewItem listViewItem = new ListViewItem();
			listViewItem.Tag = this.m_statusTaskList.CreateItemInfo(infoEx);
			this.m_dictionary.Add(infoEx.info.Key, listViewItem);
			this.AddSubItems(listViewItem, infoEx);
			this.m_statusTaskList.Items.Add(listViewItem);
		}

		/// <summary>
		/// Sub-items are added at positions 0 to 8 matching ColumnIndex, and UpdateItem depends on
		/// positions 1, 2, 3, 7 and 8. A null info adds no sub-items, and an exception is logged,
		/// leaving the row with the sub-items added so far.
		/// </summary>
		private void AddSubItems(ListViewItem item, TaskInfoEx infoEx)
		{
			try
			{
				TaskInfo info = infoEx.info;
				if (info == null)
				{
					return;
				}
				Service service = info.Task.Service;
				VimDescriptions entityDescriptions = (service as VcService).EntityDescriptions;
				TextObject textObject = this.m_statusTaskList.AddTextSubItem(item, StatusTaskView.ColumnIndex.Name.ToString(), 0, entityDescriptions.GetTaskMetaDataLabel(info.DescriptionId));
				textObject.ImageIndex = 0;
				textObject = this.m_statusTaskList.AddTextSubItem(item, StatusTaskView.ColumnIndex.Target.ToString(), 1, (infoEx.entityName != null) ? infoEx.entityName : string.Empty);
				StatusTaskView.UpdateTargetColumnForItem(item, textObject, infoEx);
				string str = "";
				ProgressObject progressObject = this.m_statusTaskList.AddProgressSubItem(item, StatusTaskView.ColumnIndex.Progress.ToString(), 2);
				// A running task with a progress value shows a bar; any other state shows the
				// status text and image instead.
				if (info.Progress != null && info.State_ == TaskInfo.State.running)
				{
					progressObject.Level = (int)info.Progress;
				}
				else
				{
					str = this.GetTaskStatusText(info.State_);
					progressObject.ImageIndex = this.GetTaskStatusImageIndex(info.State_);
					// For a failed task the error message replaces the status text, with line
					// breaks turned into spaces so it stays on one line.
					if (info.State_ == TaskInfo.State.error && info.Error != null)
					{
						str = info.Error.Message;
						pellaZa.Common.Helper.ReplaceNewLine(ref str, ' ');
					}
					if (str != null)
					{
						progressObject.TextList[0] = str;
						item.SubItems[2].Text = progressObject.TextList[0];
					}
				}
				string text = "";
				textObject = this.m_statusTaskList.AddTextSubItem(item, StatusTaskView.ColumnIndex.Description.ToString(), 3, text);
				this.UpdateDescriptionColumnForItem(item, textObject, infoEx);
				str = "";
				// This becomes the reason sub-item's name: reason by default, alarm or
				// scheduledTask for those reason types.
				string text2 = "reason";
				ManagedObject linkData = null;
				string linkLabelText = "";
				TaskReason reason = info.Reason;
				TaskReasonAlarm taskReasonAlarm;
				TaskReasonSchedule taskReasonSchedule;
				if (reason is TaskReasonUser)
				{
					str = ((TaskReasonUser)reason).UserName;
				}
				else if (reason is TaskReasonSystem)
				{
					str = PluginResource.StatusTaskList_System;
				}
				else if (reason is TaskReasonAlarm)
				{
					taskReasonAlarm = (TaskReasonAlarm)reason;
					str = taskReasonAlarm.AlarmName;
					// An alarm only sets the link label from its entity Guid, while a scheduled
					// task also sets the link data.
					if (taskReasonAlarm.Entity != null)
					{
						linkLabelText = taskReasonAlarm.Entity.Guid;
					}
					text2 = "alarm";
				}
				else if (reason is TaskReasonSchedule)
				{
					taskReasonSchedule = (TaskReasonSchedule)reason;
					str = taskReasonSchedule.Name;
					if (taskReasonSchedule.ScheduledTask != null)
					{
						linkData = taskReasonSchedule.ScheduledTask;
						linkLabelText = taskReasonSchedule.ScheduledTask.Guid;
					}
					text2 = "scheduledTask";
				}
				textObject = this.m_statusTaskList.AddTextSubItem(item, text2, 4, str);
				if (linkData != null)
				{
					textObject.LinkData = linkData;
				}
				if (linkLabelText.Length > 0)
				{
					textObject.LinkLabelText = linkLabelText;
				}
				// The vCenter column shows the host part of the service connection URL.
				string host = service.ConnectionInfo.Url.Host;
				textObject = this.m_statusTaskList.AddTextSubItem(item, StatusTaskView.ColumnIndex.VirtualCenter.ToString(), 5, host);
				textObject.ImageIndex = 0;
				this.m_statusTaskList.AddSubItemEx(item, info.QueueTime.ToString(), info.QueueTime, -1);
				str = "";
				// Start and complete times stay empty text when not yet set, while the sort value
				// is passed as given.
				if (info.StartTime != null)
				{
					str = info.StartTime.ToString();
				}
				this.m_statusTaskList.AddSubItemEx(item, str, info.StartTime, -1);
				str = "";
				if (info.CompleteTime != null)
				{
					str = info.CompleteTime.ToString();
				}
				this.m_statusTaskList.AddSubItemEx(item, str, info.CompleteTime, 0);
			}
			catch (Exception e)
			{
				base.Log.Trace(e, "listerror");
			}
		}

		/// <summary>
		/// The unescaped name is written to both the TextObject and the sub-item text so they stay
		/// in step; entity types outside the three known ones get image index -1.
		/// </summary>
		private static void UpdateTargetColumnForItem(ListViewItem item, TextObject t, TaskInfoEx infoEx)
		{
			string s = infoEx.entityName;
			s = VpxClientCommon.Util.Helper.UnescapeSpecialCharacters(s);
			t.TextList[0] = s;
			item.SubItems[1].Text = t.TextList[0];
			t.ImageIndex = StatusTaskView.GetTaskImageIndex(infoEx.entity);
			t.Invalidate();
		}

		/// <summary>
		/// Refreshes an existing row in place from the TaskInfoEx held in its Tag; a null item is
		/// ignored.
		/// </summary>
		private void UpdateItem(ListViewItem item)
		{
			if (item == null)
			{
				return;
			}
			TaskInfoEx taskInfoEx = (TaskInfoEx)((ItemInfo)item.Tag).Tag;
			TaskInfo info = taskInfoEx.info;
			Service service = info.Task.Service;
			TextObject textObject = this.m_statusTaskList.GetObject(item.SubItems[1]) as TextObject;
			StatusTaskView.UpdateTargetColumnForItem(item, textObject, taskInfoEx);
			ProgressObject progressObject = this.m_statusTaskList.GetObject(item.SubItems[2]) as ProgressObject;
			// The cell is touched only when the level changes; clearing text and image switches it
			// from a status display back to a bar.
			if (info.State_ == TaskInfo.State.running && info.Progress != null)
			{
				if (progressObject.Level != (int)info.Progress)
				{
					progressObject.TextList[0] = "";
					item.SubItems[2].Text = progressObject.TextList[0];
					progressObject.ImageIndex = -1;
					progressObject.Level = (int)info.Progress;
				}
			}
			else
			{
				this.UpdateTaskStatus(info, progressObject, item.SubItems[2]);
			}
			progressObject.Invalidate();
			// A missing time leaves the earlier text and sort value as they were; the sort value
			// is replaced only when it differs.
			if (info.StartTime != null)
			{
				this.m_statusTaskList.UpdateTextSubitem(item, 7, info.StartTime.ToString());
				ListViewSubItemEx ex = (ListViewSubItemEx)item.SubItems[7];
				if (ex.SortValue == null || (DateTime)ex.SortValue != info.StartTime)
				{
					ex.SortValue = info.StartTime;
				}
			}
			if (info.CompleteTime != null)
			{
				this.m_statusTaskList.UpdateTextSubitem(item, 8, info.CompleteTime.ToString());
				ListViewSubItemEx ex2 = (ListViewSubItemEx)item.SubItems[8];
				if (ex2.SortValue == null || (DateTime)ex2.SortValue != info.CompleteTime)
				{
					ex2.SortValue = info.CompleteTime;
				}
			}
			TextObject textObject2 = this.m_statusTaskList.GetObject(item.SubItems[3]) as TextObject;
			this.UpdateDescriptionColumnForItem(item, textObject2, taskInfoEx);
		}

		/// <summary>
		/// Rewrites the status cell only when its text differs from the plain status text, and
		/// always hides the bar with level -1. Example: queued to running without progress changes
		/// the text and sets image 2. An error cell holds the error message, which differs from the
		/// generic error text, so it is rewritten on each refresh.
		/// </summary>
		private void UpdateTaskStatus(TaskInfo ti, ProgressObject p, ListViewItem.ListViewSubItem subItem)
		{
			string text = "";
			string text2 = p.TextList[0];
			try
			{
				int num = -1;
				text = this.GetTaskStatusText(ti.State_);
				if (p.TextList[0] != text)
				{
					num = this.GetTaskStatusImageIndex(ti.State_);
					if (ti.State_ == TaskInfo.State.error && ti.Error != null)
					{
						text = ti.Error.Message;
						pellaZa.Common.Helper.ReplaceNewLine(ref text, ' ');
					}
					if (text != null)
					{
						p.TextList[0] = text;
						subItem.Text = p.TextList[0];
					}
				}
				if (num != -1 && p.ImageIndex != num)
				{
					p.ImageIndex = num;
				}
				p.Level = -1;
			}
			catch (Exception e)
			{
				base.Log.Trace(e, " - Unable to update task status. Old status: " + text2 + " - New status: " + text);
			}
		}

		/// <summary>
		/// Host and virtual machine descriptions include parentId; other entity types get an empty
		/// description.
		/// </summary>
		private void UpdateDescriptionColumnForItem(ListViewItem item, TextObject textObject, TaskInfoEx infoEx)
		{
			string str = "";
			if (infoEx.entity == TaskInfoEx.EntityType.RootNode)
			{
				str = string.Format(PluginResource.RootNode_TaskDescription, infoEx.entityName);
			}
			else if (infoEx.entity == TaskInfoEx.EntityType.HostNode)
			{
				str = string.Format(PluginResource.HostNode_TaskDescription, infoEx.entityName, infoEx.parentId);
			}
			else if (infoEx.entity == TaskInfoEx.EntityType.VirtualMachineNode)
			{
				str = string.Format(PluginResource.VMNode_TaskDescription, infoEx.entityName, infoEx.parentId);
			}
			textObject.TextList[0] = str;
			item.SubItems[3].Text = textObject.TextList[0];
			textObject.Invalidate();
		}

		/// <summary>
		/// Queued and running share image 2; success is 1, error 3, and any other state 0.
		/// </summary>
		private int GetTaskStatusImageIndex(TaskInfo.State status)
		{
			switch (status)
			{
				case TaskInfo.State.queued:
				case TaskInfo.State.running:
					return 2;

				case TaskInfo.State.success:
					return 1;

				case TaskInfo.State.error:
					return 3;
			}
			return 0;
		}

		private string GetTaskStatusText(TaskInfo.State status)
		{
			switch (status)
			{
				case TaskInfo.State.queued:
					return PluginResource.StatusTaskList_Queued;

				case TaskInfo.State.running:
					return PluginResource.StatusTaskList_InProg;

				case TaskInfo.State.success:
					return PluginResource.StatusTaskList_Compltd;

				case TaskInfo.State.error:
					return PluginResource.StatusTaskList_Error;
			}
			return "";
		}

		/// <summary>
		/// A running task's cell shows a bar with no text, so this reports the in-progress text
		/// when the text is empty and a level is set.
		/// </summary>
		public string GetColumnProgressTextEx(ListViewItem item, int index)
		{
			string text = this.m_statusTaskList.GetColumnProgressText(item, index);
			if (text == "")
			{
				ProgressObject progressObject = this.m_statusTaskList.GetObject(item.SubItems[index]) as ProgressObject;
				if (progressObject != null && progressObject.Level != -1)
				{
					text = PluginResource.StatusTaskList_InProg;
				}
			}
			return text;
		}

		private static int GetTaskImageIndex(TaskInfoEx.EntityType entity)
		{
			int result = -1;
			if (entity == TaskInfoEx.EntityType.RootNode)
			{
				result = 0;
			}
			else if (entity == TaskInfoEx.EntityType.HostNode)
			{
				result = 1;
			}
			else if (entity == TaskInfoEx.EntityType.VirtualMachineNode)
			{
				result = 2;
			}
			return result;
		}

		private void OnSplitterMoved(object sender, SplitterEventArgs e)
		{
			this.m_detailsView.HeaderLabel.ParentSizeChanged();
		}

		/// <summary>
		/// Re-runs selection handling with the last arguments; because the header is now closed,
		/// this only clears the details.
		/// </summary>
		private void OnHeaderLabelClosed()
		{
			this.OnItemSelectionChangedEx(this.m_statusTaskList.ItemSelectionChangedEventArgs);
		}

		/// <summary>
		/// Details are always cleared first and refilled only when the header is open, the event is
		/// a selection and exactly one item is selected; errors go to a dialog.
		/// </summary>
		private void OnItemSelectionChangedEx(ItemSelectionChangedEventArgs e)
		{
			try
			{
				this.m_detailsView.RemoveDetails();
				if (!this.m_detailsView.HeaderLabel.Closed && e.IsSelected && this.m_statusTaskList.MultipleItemsSelection() == 1)
				{
					ListViewItem item = e.Item;
					string columnText = this.m_statusTaskList.GetColumnText(item, this.m_columnTarget.Index);
					TaskInfoEx taskInfoEx = (TaskInfoEx)((ItemInfo)item.Tag).Tag;
					TaskInfo info = taskInfoEx.info;
					this.m_detailsView.ShowTask(info, this.m_statusTaskList.GetColumnText(item, this.m_columnName.Index), columnText, this.GetColumnProgressTextEx(item, this.m_columnProgress.Index), this.m_statusTaskList.GetColumnText(item, this.m_reasonColumn.Index));
				}
			}
			catch (Exception e2)
			{
				Dialogs.ShowException(e2);
			}
		}

		/// <summary>
		/// The cache's event delegate references this view, so the handler is removed to stop
		/// updates reaching a disposed control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.mCache != null)
			{
				this.mCache.TaskUpdateListener -= new TaskEventCacheChangedHandler(this.OnTaskUpdate);
			}
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Columns are added to Columns and ColumnsEx in the same order as ColumnIndex and the
		/// sub-item positions AddSubItems uses.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(StatusTaskView));
			this.m_statusTaskList = new ListViewEx();
			this.m_columnName = new ColumnHeaderEx();
			this.m_columnTarget = new ColumnHeaderEx();
			this.m_columnProgress = new ColumnHeaderEx();
			this.m_columnDescription = new ColumnHeaderEx();
			this.m_reasonColumn = new ColumnHeaderEx();
			this.m_columnVCenter = new ColumnHeaderEx();
			this.m_columnTime = new ColumnHeaderEx();
			this.m_columnStartTime = new ColumnHeaderEx();
			this.m_columnCompleteTime = new ColumnHeaderEx();
			base.SuspendLayout();
			this.m_statusTaskList.AllowColumnReorder = true;
			this.m_statusTaskList.AlwaysFireBeforeAfterSelectEvent = false;
			this.m_statusTaskList.AntiAliasedText = false;
			this.m_statusTaskList.ApplyMultiSelectionChanges = false;
			this.m_statusTaskList.AutoResizeVertical = false;
			this.m_statusTaskList.AutoSizeColumn = false;
			this.m_statusTaskList.AutoSizeLastCol = false;
			this.m_statusTaskList.CacheFilteredItems = false;
			this.m_statusTaskList.CanSelectColumn = true;
			this.m_statusTaskList.CanSelectSubItem = true;
			this.m_statusTaskList.CanShowHeaderContextMenu = true;
			this.m_statusTaskList.CategoryFont = new Font("Tahoma", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.m_statusTaskList.CenterDraw = true;
			this.m_statusTaskList.ChangeSelectionOnRightClick = true;
			this.m_statusTaskList.CollapseExpandColumn = null;
			this.m_statusTaskList.Columns.AddRange(new ColumnHeader[]
			{
				this.m_columnName,
				this.m_columnTarget,
				this.m_columnProgress,
				this.m_columnDescription,
				this.m_reasonColumn,
				this.m_columnVCenter,
				this.m_columnTime,
				this.m_columnStartTime,
				this.m_columnCompleteTime
			});
			this.m_statusTaskList.ColumnsEx.Add(this.m_columnName);
			this.m_statusTaskList.ColumnsEx.Add(this.m_columnTarget);
			this.m_statusTaskList.ColumnsEx.Add(this.m_columnProgress);
			this.m_statusTaskList.ColumnsEx.Add(this.m_columnDescription);
			this.m_statusTaskList.ColumnsEx.Add(this.m_reasonColumn);
			this.m_statusTaskList.ColumnsEx.Add(this.m_columnVCenter);
			this.m_statusTaskList.ColumnsEx.Add(this.m_columnTime);
			this.m_statusTaskList.ColumnsEx.Add(this.m_columnStartTime);
			this.m_statusTaskList.ColumnsEx.Add(this.m_columnCompleteTime);
			this.m_statusTaskList.ComboBoxAutoSuggest = false;
			this.m_statusTaskList.DefaultFilterColumns = null;
			this.m_statusTaskList.DefaultImageColumn = 0;
			this.m_statusTaskList.DefaultImageColumnIndex = -1;
			this.m_statusTaskList.DefaultInlineEditColumnIndex = -1;
			this.m_statusTaskList.DefaultShowFiltering = false;
			this.m_statusTaskList.DesignProp = true;
			this.m_statusTaskList.DisplayMessage = "Queued";
			this.m_statusTaskList.Dock = DockStyle.Fill;
			this.m_statusTaskList.DoubleBuffer = true;
			this.m_statusTaskList.DrawGrid = false;
			this.m_statusTaskList.EnableClipboardCopying = true;
			this.m_statusTaskList.EnableContextMenu = true;
			this.m_statusTaskList.EnableDelete = false;
			this.m_statusTaskList.EnableDrag = true;
			this.m_statusTaskList.EnableRename = true;
			this.m_statusTaskList.EnableSetRedraw = true;
			this.m_statusTaskList.EnableShowInView = false;
			this.m_statusTaskList.EnableShowInViewColor = false;
			this.m_statusTaskList.EnableSubitemSelection = false;
			this.m_statusTaskList.EndDrag = false;
			this.m_statusTaskList.EndTrack = true;
			this.m_statusTaskList.EscapeEdit = false;
			this.m_statusTaskList.FullRowSelect = true;
			this.m_statusTaskList.HasEmbeddedControls = false;
			this.m_statusTaskList.HasFilterControl = false;
			this.m_statusTaskList.HeaderColumnsWidthProp = "";
			this.m_statusTaskList.HeaderControlHeight = 17;
			this.m_statusTaskList.HeaderControlIntegral = 1;
			this.m_statusTaskList.HeaderDrawStyle = HeaderDrawStyle.Default;
			this.m_statusTaskList.InitialExpandState = true;
			this.m_statusTaskList.InsertItems = false;
			this.m_statusTaskList.IntegralHeight = false;
			this.m_statusTaskList.ItemHeight = 17;
			this.m_statusTaskList.Loading = false;
			this.m_statusTaskList.Location = new Point(0, 0);
			this.m_statusTaskList.MatrixView = false;
			this.m_statusTaskList.MaxLengthInlineEditing = 80;
			this.m_statusTaskList.Name = "m_statusTaskList";
			this.m_statusTaskList.PropagateCheckboxStates = true;
			this.m_statusTaskList.RemoveSelectionOnClick = true;
			this.m_statusTaskList.RemovingItems = false;
			this.m_statusTaskList.SavePropWhenDestroyed = false;
			this.m_statusTaskList.SavePropWhenModified = true;
			this.m_statusTaskList.ShowLines = false;
			this.m_statusTaskList.Size = new Size(691, 378);
			this.m_statusTaskList.SortedColumnProp = "";
			this.m_statusTaskList.SubitemSelectionIndex = -1;
			this.m_statusTaskList.TabIndex = 0;
			this.m_statusTaskList.TopLevelContextMenu = true;
			this.m_statusTaskList.UseCompatibleStateImageBehavior = false;
			this.m_statusTaskList.UseDefaultLinkColor = true;
			this.m_statusTaskList.UseHeaderFont = true;
			this.m_statusTaskList.UseInitialExpandState = true;
			this.m_statusTaskList.View = View.Details;
			this.m_columnName.AllowDuplicateText = true;
			this.m_columnName.AntiAliasedText = false;
			this.m_columnName.CanCollapseExpand = false;
			this.m_columnName.CanDisposeFont = true;
			this.m_columnName.CanDrag = true;
			this.m_columnName.CanEdit = false;
			this.m_columnName.CanEditMultiSelect = false;
			this.m_columnName.CanResize = true;
			this.m_columnName.CanShowHide = true;
			this.m_columnName.CanSort = true;
			this.m_columnName.CheckBoxImage = null;
			this.m_columnName.CheckBoxImageCount = 5;
			this.m_columnName.CheckBoxState = CheckBoxState.NoCheckBox;
			this.m_columnName.CheckBoxTransparentColor = Color.Empty;
			this.m_columnName.CollapseExpandImage = null;
			this.m_columnName.CollapseExpandImageCount = 2;
			this.m_columnName.CollapseExpandTransparentColor = Color.Empty;
			this.m_columnName.ColumnDrawStyle = HeaderDrawStyle.Default;
			this.m_columnName.ColumnImage = ((Bitmap)componentResourceManager.GetObject("m_columnName.ColumnImage"));
			this.m_columnName.ColumnImageCount = 1;
			this.m_columnName.ColumnImageCountEx = 1;
			this.m_columnName.ColumnImageEx = null;
			this.m_columnName.ColumnStyle = ColumnStyle.Text;
			this.m_columnName.Custom = false;
			this.m_columnName.Disabled = false;
			this.m_columnName.HasCheckBox = false;
			this.m_columnName.HasMultiLineText = false;
			this.m_columnName.HasRadioButton = false;
			this.m_columnName.HdrColumnImageCount = 1;
			this.m_columnName.HdrImageIndex = 0;
			this.m_columnName.HeaderImage = null;
			this.m_columnName.Hidden = false;
			this.m_columnName.ImageOffset = 4;
			this.m_columnName.IntegralHeight = false;
			this.m_columnName.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
			this.m_columnName.LinkColor = Color.Blue;
			this.m_columnName.LinkLabel = false;
			this.m_columnName.RadioButtonImage = null;
			this.m_columnName.RadioButtonImageCount = 6;
			this.m_columnName.RadioButtonTransparentColor = Color.Empty;
			this.m_columnName.Selected = false;
			this.m_columnName.SortOrder = SortOrder.None;
			this.m_columnName.TagEx = null;
			this.m_columnName.Text = "Name";
			this.m_columnName.TextBoxType = TextBoxType.None;
			this.m_columnName.TextEx = "Queued";
			this.m_columnName.TextWrap = false;
			this.m_columnName.ToolTip = null;
			this.m_columnName.TransparentColor = Color.Empty;
			this.m_columnName.ValidateValue = false;
			this.m_columnName.Width = 160;
			this.m_columnName.WidthEx = 60;
			this.m_columnTarget.AllowDuplicateText = true;
			this.m_columnTarget.AntiAliasedText = false;
			this.m_columnTarget.CanCollapseExpand = false;
			this.m_columnTarget.CanDisposeFont = true;
			this.m_columnTarget.CanDrag = true;
			this.m_columnTarget.CanEdit = false;
			this.m_columnTarget.CanEditMultiSelect = false;
			this.m_columnTarget.CanResize = true;
			this.m_columnTarget.CanShowHide = true;
			this.m_columnTarget.CanSort = true;
			this.m_columnTarget.CheckBoxImage = null;
			this.m_columnTarget.CheckBoxImageCount = 5;
			this.m_columnTarget.CheckBoxState = CheckBoxState.NoCheckBox;
			this.m_columnTarget.CheckBoxTransparentColor = Color.Empty;
			this.m_columnTarget.CollapseExpandImage = null;
			this.m_columnTarget.CollapseExpandImageCount = 2;
			this.m_columnTarget.CollapseExpandTransparentColor = Color.Empty;
			this.m_columnTarget.ColumnDrawStyle = HeaderDrawStyle.Default;
			this.m_columnTarget.ColumnImage = ((Bitmap)componentResourceManager.GetObject("m_columnTarget.ColumnImage"));
			this.m_columnTarget.ColumnImageCount = 6;
			this.m_columnTarget.ColumnImageCountEx = 6;
			this.m_columnTarget.ColumnImageEx = null;
			this.m_columnTarget.ColumnStyle = ColumnStyle.Text;
			this.m_columnTarget.Custom = false;
			this.m_columnTarget.Disabled = false;
			this.m_columnTarget.HasCheckBox = false;
			this.m_columnTarget.HasMultiLineText = false;
			this.m_columnTarget.HasRadioButton = false;
			this.m_columnTarget.HdrColumnImageCount = 1;
			this.m_columnTarget.HdrImageIndex = 0;
			this.m_columnTarget.HeaderImage = null;
			this.m_columnTarget.Hidden = false;
			this.m_columnTarget.ImageOffset = 4;
			this.m_columnTarget.IntegralHeight = false;
			this.m_columnTarget.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
			this.m_columnTarget.LinkColor = Color.Blue;
			this.m_columnTarget.LinkLabel = false;
			this.m_columnTarget.RadioButtonImage = null;
			this.m_columnTarget.RadioButtonImageCount = 6;
			this.m_columnTarget.RadioButtonTransparentColor = Color.Empty;
			this.m_columnTarget.Selected = false;
			this.m_columnTarget.SortOrder = SortOrder.None;
			this.m_columnTarget.TagEx = null;
			this.m_columnTarget.Text = "Target";
			this.m_columnTarget.TextBoxType = TextBoxType.None;
			this.m_columnTarget.TextEx = "Queued";
			this.m_columnTarget.TextWrap = false;
			this.m_columnTarget.ToolTip = null;
			this.m_columnTarget.TransparentColor = Color.Empty;
			this.m_columnTarget.ValidateValue = false;
			this.m_columnTarget.Width = 120;
			this.m_columnTarget.WidthEx = 60;
			this.m_columnProgress.AllowDuplicateText = true;
			this.m_columnProgress.AntiAliasedText = false;
			this.m_columnProgress.CanCollapseExpand = false;
			this.m_columnProgress.CanDisposeFont = true;
			this.m_columnProgress.CanDrag = true;
			this.m_columnProgress.CanEdit = false;
			this.m_columnProgress.CanEditMultiSelect = false;
			this.m_columnProgress.CanResize = true;
			this.m_columnProgress.CanShowHide = true;
			this.m_columnProgress.CanSort = true;
			this.m_columnProgress.CheckBoxImage = null;
			this.m_columnProgress.CheckBoxImageCount = 5;
			this.m_columnProgress.CheckBoxState = CheckBoxState.NoCheckBox;
			this.m_columnProgress.CheckBoxTransparentColor = Color.Empty;
			this.m_columnProgress.CollapseExpandImage = null;
			this.m_columnProgress.CollapseExpandImageCount = 2;
			this.m_columnProgress.CollapseExpandTransparentColor = Color.Empty;
			this.m_columnProgress.ColumnDrawStyle = HeaderDrawStyle.Default;
			this.m_columnProgress.ColumnImage = ((Bitmap)componentResourceManager.GetObject("m_columnProgress.ColumnImage"));
			this.m_columnProgress.ColumnImageCount = 2;
			this.m_columnProgress.ColumnImageCountEx = 4;
			this.m_columnProgress.ColumnImageEx = ((Bitmap)componentResourceManager.GetObject("m_columnProgress.ColumnImageEx"));
			this.m_columnProgress.ColumnStyle = ColumnStyle.Text;
			this.m_columnProgress.Custom = false;
			this.m_columnProgress.Disabled = false;
			this.m_columnProgress.HasCheckBox = false;
			this.m_columnProgress.HasMultiLineText = false;
			this.m_columnProgress.HasRadioButton = false;
			this.m_columnProgress.HdrColumnImageCount = 1;
			this.m_columnProgress.HdrImageIndex = 0;
			this.m_columnProgress.HeaderImage = null;
			this.m_columnProgress.Hidden = false;
			this.m_columnProgress.ImageOffset = 4;
			this.m_columnProgress.IntegralHeight = false;
			this.m_columnProgress.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
			this.m_columnProgress.LinkColor = Color.Blue;
			this.m_columnProgress.LinkLabel = false;
			this.m_columnProgress.RadioButtonImage = null;
			this.m_columnProgress.RadioButtonImageCount = 6;
			this.m_columnProgress.RadioButtonTransparentColor = Color.Empty;
			this.m_columnProgress.Selected = false;
			this.m_columnProgress.SortOrder = SortOrder.None;
			this.m_columnProgress.TagEx = null;
			this.m_columnProgress.Text = "Status";
			this.m_columnProgress.TextBoxType = TextBoxType.None;
			this.m_columnProgress.TextEx = "Queued";
			this.m_columnProgress.TextWrap = true;
			this.m_columnProgress.ToolTip = null;
			this.m_columnProgress.TransparentColor = Color.Red;
			this.m_columnProgress.ValidateValue = false;
			this.m_columnProgress.Width = 100;
			this.m_columnProgress.WidthEx = 60;
			this.m_columnDescription.AllowDuplicateText = true;
			this.m_columnDescription.AntiAliasedText = false;
			this.m_columnDescription.CanCollapseExpand = false;
			this.m_columnDescription.CanDisposeFont = true;
			this.m_columnDescription.CanDrag = true;
			this.m_columnDescription.CanEdit = false;
			this.m_columnDescription.CanEditMultiSelect = false;
			this.m_columnDescription.CanResize = true;
			this.m_columnDescription.CanShowHide = true;
			this.m_columnDescription.CanSort = true;
			this.m_columnDescription.CheckBoxImage = null;
			this.m_columnDescription.CheckBoxImageCount = 5;
			this.m_columnDescription.CheckBoxState = CheckBoxState.NoCheckBox;
			this.m_columnDescription.CheckBoxTransparentColor = Color.Empty;
			this.m_columnDescription.CollapseExpandImage = null;
			this.m_columnDescription.CollapseExpandImageCount = 2;
			this.m_columnDescription.CollapseExpandTransparentColor = Color.Empty;
			this.m_columnDescription.ColumnDrawStyle = HeaderDrawStyle.Default;
			this.m_columnDescription.ColumnImage = null;
			this.m_columnDescription.ColumnImageCount = 1;
			this.m_columnDescription.ColumnImageCountEx = 1;
			this.m_columnDescription.ColumnImageEx = null;
			this.m_columnDescription.ColumnStyle = ColumnStyle.Text;
			this.m_columnDescription.Custom = false;
			this.m_columnDescription.Disabled = false;
			this.m_columnDescription.HasCheckBox = false;
			this.m_columnDescription.HasMultiLineText = false;
			this.m_columnDescription.HasRadioButton = false;
			this.m_columnDescription.HdrColumnImageCount = 1;
			this.m_columnDescription.HdrImageIndex = 0;
			this.m_columnDescription.HeaderImage = null;
			this.m_columnDescription.Hidden = false;
			this.m_columnDescription.ImageOffset = 4;
			this.m_columnDescription.IntegralHeight = false;
			this.m_columnDescription.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
			this.m_columnDescription.LinkColor = Color.Blue;
			this.m_columnDescription.LinkLabel = false;
			this.m_columnDescription.RadioButtonImage = null;
			this.m_columnDescription.RadioButtonImageCount = 6;
			this.m_columnDescription.RadioButtonTransparentColor = Color.Empty;
			this.m_columnDescription.Selected = false;
			this.m_columnDescription.SortOrder = SortOrder.None;
			this.m_columnDescription.TagEx = null;
			this.m_columnDescription.Text = "Details";
			this.m_columnDescription.TextBoxType = TextBoxType.None;
			this.m_columnDescription.TextEx = "Queued";
			this.m_columnDescription.TextWrap = false;
			this.m_columnDescription.ToolTip = null;
			this.m_columnDescription.TransparentColor = Color.Empty;
			this.m_columnDescription.ValidateValue = false;
			this.m_columnDescription.Width = 75;
			this.m_columnDescription.WidthEx = 136;
			this.m_reasonColumn.AllowDuplicateText = true;
			this.m_reasonColumn.AntiAliasedText = false;
			this.m_reasonColumn.CanCollapseExpand = false;
			this.m_reasonColumn.CanDisposeFont = true;
			this.m_reasonColumn.CanDrag = true;
			this.m_reasonColumn.CanEdit = false;
			this.m_reasonColumn.CanEditMultiSelect = false;
			this.m_reasonColumn.CanResize = true;
			this.m_reasonColumn.CanShowHide = true;
			this.m_reasonColumn.CanSort = true;
			this.m_reasonColumn.CheckBoxImage = null;
			this.m_reasonColumn.CheckBoxImageCount = 5;
			this.m_reasonColumn.CheckBoxState = CheckBoxState.NoCheckBox;
			this.m_reasonColumn.CheckBoxTransparentColor = Color.Empty;
			this.m_reasonColumn.CollapseExpandImage = null;
			this.m_reasonColumn.CollapseExpandImageCount = 2;
			this.m_reasonColumn.CollapseExpandTransparentColor = Color.Empty;
			this.m_reasonColumn.ColumnDrawStyle = HeaderDrawStyle.Default;
			this.m_reasonColumn.ColumnImage = null;
			this.m_reasonColumn.ColumnImageCount = 1;
			this.m_reasonColumn.ColumnImageCountEx = 1;
			this.m_reasonColumn.ColumnImageEx = null;
			this.m_reasonColumn.ColumnStyle = ColumnStyle.Text;
			this.m_reasonColumn.Custom = false;
			this.m_reasonColumn.Disabled = false;
			this.m_reasonColumn.HasCheckBox = false;
			this.m_reasonColumn.HasMultiLineText = false;
			this.m_reasonColumn.HasRadioButton = false;
			this.m_reasonColumn.HdrColumnImageCount = 1;
			this.m_reasonColumn.HdrImageIndex = 0;
			this.m_reasonColumn.HeaderImage = null;
			this.m_reasonColumn.Hidden = false;
			this.m_reasonColumn.ImageOffset = 4;
			this.m_reasonColumn.IntegralHeight = false;
			this.m_reasonColumn.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
			this.m_reasonColumn.LinkColor = Color.Blue;
			this.m_reasonColumn.LinkLabel = false;
			this.m_reasonColumn.RadioButtonImage = null;
			this.m_reasonColumn.RadioButtonImageCount = 6;
			this.m_reasonColumn.RadioButtonTransparentColor = Color.Empty;
			this.m_reasonColumn.Selected = false;
			this.m_reasonColumn.SortOrder = SortOrder.None;
			this.m_reasonColumn.TagEx = null;
			this.m_reasonColumn.Text = "Initiated by";
			this.m_reasonColumn.TextBoxType = TextBoxType.None;
			this.m_reasonColumn.TextEx = "Queued";
			this.m_reasonColumn.TextWrap = false;
			this.m_reasonColumn.ToolTip = null;
			this.m_reasonColumn.TransparentColor = Color.Empty;
			this.m_reasonColumn.ValidateValue = false;
			this.m_reasonColumn.Width = 85;
			this.m_reasonColumn.WidthEx = 60;
			this.m_columnVCenter.AllowDuplicateText = true;
			this.m_columnVCenter.AntiAliasedText = false;
			this.m_columnVCenter.CanCollapseExpand = false;
			this.m_columnVCenter.CanDisposeFont = true;
			this.m_columnVCenter.CanDrag = true;
			this.m_columnVCenter.CanEdit = false;
			this.m_columnVCenter.CanEditMultiSelect = false;
			this.m_columnVCenter.CanResize = true;
			this.m_columnVCenter.CanShowHide = true;
			this.m_columnVCenter.CanSort = true;
			this.m_columnVCenter.CheckBoxImage = null;
			this.m_columnVCenter.CheckBoxImageCount = 5;
			this.m_columnVCenter.CheckBoxState = CheckBoxState.NoCheckBox;
			this.m_columnVCenter.CheckBoxTransparentColor = Color.Empty;
			this.m_columnVCenter.CollapseExpandImage = null;
			this.m_columnVCenter.CollapseExpandImageCount = 2;
			this.m_columnVCenter.CollapseExpandTransparentColor = Color.Empty;
			this.m_columnVCenter.ColumnDrawStyle = HeaderDrawStyle.Default;
			this.m_columnVCenter.ColumnImage = null;
			this.m_columnVCenter.ColumnImageCount = 1;
			this.m_columnVCenter.ColumnImageCountEx = 1;
			this.m_columnVCenter.ColumnImageEx = null;
			this.m_columnVCenter.ColumnStyle = ColumnStyle.Text;
			this.m_columnVCenter.Custom = false;
			this.m_columnVCenter.Disabled = false;
			this.m_columnVCenter.HasCheckBox = false;
			this.m_columnVCenter.HasMultiLineText = false;
			this.m_columnVCenter.HasRadioButton = false;
			this.m_columnVCenter.HdrColumnImageCount = 1;
			this.m_columnVCenter.HdrImageIndex = 0;
			this.m_columnVCenter.HeaderImage = null;
			this.m_columnVCenter.Hidden = false;
			this.m_columnVCenter.ImageOffset = 4;
			this.m_columnVCenter.IntegralHeight = false;
			this.m_columnVCenter.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
			this.m_columnVCenter.LinkColor = Color.Blue;
			this.m_columnVCenter.LinkLabel = false;
			this.m_columnVCenter.RadioButtonImage = null;
			this.m_columnVCenter.RadioButtonImageCount = 6;
			this.m_columnVCenter.RadioButtonTransparentColor = Color.Empty;
			this.m_columnVCenter.Selected = false;
			this.m_columnVCenter.SortOrder = SortOrder.None;
			this.m_columnVCenter.TagEx = null;
			this.m_columnVCenter.Text = "vCenter Server";
			this.m_columnVCenter.TextBoxType = TextBoxType.None;
			this.m_columnVCenter.TextEx = "Queued";
			this.m_columnVCenter.TextWrap = false;
			this.m_columnVCenter.ToolTip = null;
			this.m_columnVCenter.TransparentColor = Color.Empty;
			this.m_columnVCenter.ValidateValue = false;
			this.m_columnVCenter.Width = 120;
			this.m_columnVCenter.WidthEx = 60;
			this.m_columnTime.AllowDuplicateText = true;
			this.m_columnTime.AntiAliasedText = false;
			this.m_columnTime.CanCollapseExpand = false;
			this.m_columnTime.CanDisposeFont = true;
			this.m_columnTime.CanDrag = true;
			this.m_columnTime.CanEdit = false;
			this.m_columnTime.CanEditMultiSelect = false;
			this.m_columnTime.CanResize = true;
			this.m_columnTime.CanShowHide = true;
			this.m_columnTime.CanSort = true;
			this.m_columnTime.CheckBoxImage = null;
			this.m_columnTime.CheckBoxImageCount = 5;
			this.m_columnTime.CheckBoxState = CheckBoxState.NoCheckBox;
			this.m_columnTime.CheckBoxTransparentColor = Color.Empty;
			this.m_columnTime.CollapseExpandImage = null;
			this.m_columnTime.CollapseExpandImageCount = 2;
			this.m_columnTime.CollapseExpandTransparentColor = Color.Empty;
			this.m_columnTime.ColumnDrawStyle = HeaderDrawStyle.Default;
			this.m_columnTime.ColumnImage = null;
			this.m_columnTime.ColumnImageCount = 1;
			this.m_columnTime.ColumnImageCountEx = 1;
			this.m_columnTime.ColumnImageEx = null;
			this.m_columnTime.ColumnStyle = ColumnStyle.Text;
			this.m_columnTime.Custom = false;
			this.m_columnTime.Disabled = false;
			this.m_columnTime.HasCheckBox = false;
			this.m_columnTime.HasMultiLineText = false;
			this.m_columnTime.HasRadioButton = false;
			this.m_columnTime.HdrColumnImageCount = 1;
			this.m_columnTime.HdrImageIndex = 0;
			this.m_columnTime.HeaderImage = null;
			this.m_columnTime.Hidden = false;
			this.m_columnTime.ImageOffset = 4;
			this.m_columnTime.IntegralHeight = false;
			this.m_columnTime.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
			this.m_columnTime.LinkColor = Color.Blue;
			this.m_columnTime.LinkLabel = false;
			this.m_columnTime.RadioButtonImage = null;
			this.m_columnTime.RadioButtonImageCount = 6;
			this.m_columnTime.RadioButtonTransparentColor = Color.Empty;
			this.m_columnTime.Selected = false;
			this.m_columnTime.SortOrder = SortOrder.None;
			this.m_columnTime.TagEx = null;
			this.m_columnTime.Text = "Requested Start Time";
			this.m_columnTime.TextBoxType = TextBoxType.None;
			this.m_columnTime.TextEx = "Queued";
			this.m_columnTime.TextWrap = false;
			this.m_columnTime.ToolTip = null;
			this.m_columnTime.TransparentColor = Color.Empty;
			this.m_columnTime.ValidateValue = false;
			this.m_columnTime.Width = 130;
			this.m_columnTime.WidthEx = 60;
			this.m_columnStartTime.AllowDuplicateText = true;
			this.m_columnStartTime.AntiAliasedText = false;
			this.m_columnStartTime.CanCollapseExpand = false;
			this.m_columnStartTime.CanDisposeFont = true;
			this.m_columnStartTime.CanDrag = true;
			this.m_columnStartTime.CanEdit = false;
			this.m_columnStartTime.CanEditMultiSelect = false;
			this.m_columnStartTime.CanResize = true;
			this.m_columnStartTime.CanShowHide = true;
			this.m_columnStartTime.CanSort = true;
			this.m_columnStartTime.CheckBoxImage = null;
			this.m_columnStartTime.CheckBoxImageCount = 5;
			this.m_columnStartTime.CheckBoxState = CheckBoxState.NoCheckBox;
			this.m_columnStartTime.CheckBoxTransparentColor = Color.Empty;
			this.m_columnStartTime.CollapseExpandImage = null;
			this.m_columnStartTime.CollapseExpandImageCount = 2;
			this.m_columnStartTime.CollapseExpandTransparentColor = Color.Empty;
			this.m_columnStartTime.ColumnDrawStyle = HeaderDrawStyle.Default;
			this.m_columnStartTime.ColumnImage = null;
			this.m_columnStartTime.ColumnImageCount = 1;
			this.m_columnStartTime.ColumnImageCountEx = 1;
			this.m_columnStartTime.ColumnImageEx = null;
			this.m_columnStartTime.ColumnStyle = ColumnStyle.Text;
			this.m_columnStartTime.Custom = false;
			this.m_columnStartTime.Disabled = false;
			this.m_columnStartTime.HasCheckBox = false;
			this.m_columnStartTime.HasMultiLineText = false;
			this.m_columnStartTime.HasRadioButton = false;
			this.m_columnStartTime.HdrColumnImageCount = 1;
			this.m_columnStartTime.HdrImageIndex = 0;
			this.m_columnStartTime.HeaderImage = null;
			this.m_columnStartTime.Hidden = false;
			this.m_columnStartTime.ImageOffset = 4;
			this.m_columnStartTime.IntegralHeight = false;
			this.m_columnStartTime.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
			this.m_columnStartTime.LinkColor = Color.Blue;
			this.m_columnStartTime.LinkLabel = false;
			this.m_columnStartTime.RadioButtonImage = null;
			this.m_columnStartTime.RadioButtonImageCount = 6;
			this.m_columnStartTime.RadioButtonTransparentColor = Color.Empty;
			this.m_columnStartTime.Selected = false;
			this.m_columnStartTime.SortOrder = SortOrder.None;
			this.m_columnStartTime.TagEx = null;
			this.m_columnStartTime.Text = "Start Time";
			this.m_columnStartTime.TextBoxType = TextBoxType.None;
			this.m_columnStartTime.TextEx = "Queued";
			this.m_columnStartTime.TextWrap = false;
			this.m_columnStartTime.ToolTip = null;
			this.m_columnStartTime.TransparentColor = Color.Empty;
			this.m_columnStartTime.ValidateValue = false;
			this.m_columnStartTime.Width = 130;
			this.m_columnStartTime.WidthEx = 60;
			this.m_columnCompleteTime.AllowDuplicateText = true;
			this.m_columnCompleteTime.AntiAliasedText = false;
			this.m_columnCompleteTime.CanCollapseExpand = false;
			this.m_columnCompleteTime.CanDisposeFont = true;
			this.m_columnCompleteTime.CanDrag = true;
			this.m_columnCompleteTime.CanEdit = false;
			this.m_columnCompleteTime.CanEditMultiSelect = false;
			this.m_columnCompleteTime.CanResize = true;
			this.m_columnCompleteTime.CanShowHide = true;
			this.m_columnCompleteTime.CanSort = true;
			this.m_columnCompleteTime.CheckBoxImage = null;
			this.m_columnCompleteTime.CheckBoxImageCount = 5;
			this.m_columnCompleteTime.CheckBoxState = CheckBoxState.NoCheckBox;
			this.m_columnCompleteTime.CheckBoxTransparentColor = Color.Empty;
			this.m_columnCompleteTime.CollapseExpandImage = null;
			this.m_columnCompleteTime.CollapseExpandImageCount = 2;
			this.m_columnCompleteTime.CollapseExpandTransparentColor = Color.Empty;
			this.m_columnCompleteTime.ColumnDrawStyle = HeaderDrawStyle.Default;
			this.m_columnCompleteTime.ColumnImage = null;
			this.m_columnCompleteTime.ColumnImageCount = 1;
			this.m_columnCompleteTime.ColumnImageCountEx = 1;
			this.m_columnCompleteTime.ColumnImageEx = null;
			this.m_columnCompleteTime.ColumnStyle = ColumnStyle.Text;
			this.m_columnCompleteTime.Custom = false;
			this.m_columnCompleteTime.Disabled = false;
			this.m_columnCompleteTime.HasCheckBox = false;
			this.m_columnCompleteTime.HasMultiLineText = false;
			this.m_columnCompleteTime.HasRadioButton = false;
			this.m_columnCompleteTime.HdrColumnImageCount = 1;
			this.m_columnCompleteTime.HdrImageIndex = 0;
			this.m_columnCompleteTime.HeaderImage = null;
			this.m_columnCompleteTime.Hidden = false;
			this.m_columnCompleteTime.ImageOffset = 4;
			this.m_columnCompleteTime.IntegralHeight = false;
			this.m_columnCompleteTime.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
			this.m_columnCompleteTime.LinkColor = Color.Blue;
			this.m_columnCompleteTime.LinkLabel = false;
			this.m_columnCompleteTime.RadioButtonImage = null;
			this.m_columnCompleteTime.RadioButtonImageCount = 6;
			this.m_columnCompleteTime.RadioButtonTransparentColor = Color.Empty;
			this.m_columnCompleteTime.Selected = false;
			this.m_columnCompleteTime.SortOrder = SortOrder.None;
			this.m_columnCompleteTime.TagEx = null;
			this.m_columnCompleteTime.Text = "Completed Time";
			this.m_columnCompleteTime.TextBoxType = TextBoxType.None;
			this.m_columnCompleteTime.TextEx = "Queued";
			this.m_columnCompleteTime.TextWrap = false;
			this.m_columnCompleteTime.ToolTip = null;
			this.m_columnCompleteTime.TransparentColor = Color.Empty;
			this.m_columnCompleteTime.ValidateValue = false;
			this.m_columnCompleteTime.Width = 130;
			this.m_columnCompleteTime.WidthEx = 60;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			base.Controls.Add(this.m_statusTaskList);
			base.Name = "StatusTaskView";
			base.Size = new Size(691, 378);
			base.ResumeLayout(false);
		}

		private DetailsTaskView m_detailsView;

		private Splitter mSplitter;

		/// <summary>
		/// Task key to list row, used to find rows for Assign and Remove updates.
		/// </summary>
		private HybridDictionary m_dictionary;

		/// <summary>
		/// Null until the first node is set; then the cache of that node's service.
		/// </summary>
		private TaskEventCache mCache;

		private InventoryTreeNode mSelectNode;

		private IContainer components;

		private ListViewEx m_statusTaskList;

		private ColumnHeaderEx m_columnName;

		private ColumnHeaderEx m_columnTarget;

		private ColumnHeaderEx m_columnProgress;

		private ColumnHeaderEx m_columnDescription;

		private ColumnHeaderEx m_reasonColumn;

		private ColumnHeaderEx m_columnVCenter;

		private ColumnHeaderEx m_columnTime;

		private ColumnHeaderEx m_columnStartTime;

		private ColumnHeaderEx m_columnCompleteTime;

		/// <summary>
		/// Names are used as sub-item names through ToString, except the reason column, which is
		/// named by reason type.
		/// </summary>
		public enum ColumnIndex
		{
			Name,

			Target,

			Progress,

			Description,

			Reason,

			VirtualCenter,

			Time,

			StartTime,

			CompleteTime
		}
	}
}
