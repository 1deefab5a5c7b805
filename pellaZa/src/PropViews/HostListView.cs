/*
 * Shows the hosts under a selected root node as rows in a list, one column each for name,
 * connection state, CPU and memory usage meters, memory size, CPU core count and NIC count.
 * Assigning SelectedRootNode subscribes to the root's Hosts property and builds the rows. While
 * the view is visible, each host's Summary property is also subscribed. All of these updates
 * arrive in OnRootNodeChanged, which passes host arrivals, departures and summary changes to
 * handlers that edit rows on the control's thread. mHostItems pairs each host with its row and is
 * guarded by mLock in those handlers. mListeningHostsSummary records whether the per-host
 * subscriptions are active.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;
using VirtualInfrastructure;
using EvteTo.CustomControls;
using torveTia;
using VmomiSupport;
using pellaZa.Common;
using pellaZa.Common.Actions;
#endregion
namespace pellaZa.PropViews
{
    internal class HostListView : ViewEx
    {
        #region Fileds
        /// <summary>
        /// Column positions used to address sub-items; they follow the order in which
        /// InitializeComponent adds the column headers, so reordering either one without the other
        /// puts values under the wrong headings.
        /// </summary>
        private const Int32 NAME_COLUMN_INDEX = 0;
        private const Int32 STATE_COLUMN_INDEX = 1;
        private const Int32 CPUUSAGE_COLUMN_INDEX = 2;
        private const Int32 MEMUSAGE_COLUMN_INDEX = 3;
        private const Int32 MEMSIZE_COLUMN_INDEX = 4;
        private const Int32 CPUCOUNT_COLUMN_INDEX = 5;
        private const Int32 NICCOUNT_COLUM_INDEX = 6;

        private ListViewEx mHostListViewEx;
        private ColumnHeaderEx mHostNameColumnHeader;
        private ColumnHeaderEx mStateColumnHeader;
        private ColumnHeaderEx mCpuUsageColumnHeader;
        private ColumnHeaderEx mMemUsageColumnHeader;
        private ColumnHeaderEx mMemSizeColumnHeader;
        private ColumnHeaderEx mCpuCountColumnHeader;
        private ColumnHeaderEx mNicCountColumnHeader;

        private IContainer components;
        
        private RootNode mSelectedRootNode;
        /// <summary>
        /// One row per host node; lookups and removals in the update handlers go through this map
        /// rather than searching the list control.
        /// </summary>
        private Dictionary<HostSystemNode, ListViewItem> mHostItems = new Dictionary<HostSystemNode, ListViewItem>();
        /// <summary>
        /// Taken by the summary, add and remove handlers so a check on mHostItems and the action
        /// that follows it are not interleaved with another update.
        /// </summary>
        private Object mLock = new object();
        /// <summary>
        /// True while per-host Summary subscriptions are in place; it is set only when the list is
        /// built while visible and cleared when those subscriptions are dropped.
        /// </summary>
        private Boolean mListeningHostsSummary = false;
        #endregion
        #region Constructor
        /// <summary>
        /// The column images must exist before any row is built, because rows set an image index on
        /// the name column. The context-menu handler is attached after InitializeComponent has
        /// created the list control.
        /// </summary>
        public HostListView()
        {
            this.InitializeComponent();
            this.InitImages();
            this.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mHostListViewEx.ShowingContextMenu += new ContextMenuEventHandler(this.mHostListViewEx_ShowingContextMenu);            
        }
        #endregion

        #region ListView handlers
        /// <summary>
        /// A null e.Item means the click hit empty space, so the menu offers the root's add-host
        /// action followed by the column options. A click on a row shows the inventory menu for the
        /// current selection instead.
        /// </summary>
        private void mHostListViewEx_ShowingContextMenu(object sender, ContextMenuEventArgs e)
        {

            if (e.Item == null)
            {
                ContextMenuStripEx contextMenu = ActionDriver.BuildMenu(new ActionContext(this.mSelectedRootNode),
                    new UiActionBase[] { UiCommands.Root.AddHostAction });
                contextMenu.Items.Add(new System.Windows.Forms.ToolStripSeparator());
                this.mHostListViewEx.AddColumnContextMenu(contextMenu);
                // A separator is appended before the column entries are added, and then the last
                // entry is removed; if AddColumnContextMenu adds nothing, the removed entry is the
                // separator itself.
                contextMenu.Items.RemoveAt(contextMenu.Items.Count - 1);
                contextMenu.Show(this.mHostListViewEx, e.Location);
                return;
            }
            UiActionUtils.ListViewData.ShowInventoryMenu(this.mHostListViewEx, e.Location);
        }

        /// <summary>
        /// The two images take positions in the order they are added. The ImageIndex values that
        /// AddSubItems and UpdateItem set on the name column refer to these positions, so the order
        /// of the two calls matters.
        /// </summary>
        private void InitImages()
        {
            this.mHostNameColumnHeader.AddColumnImage(PluginResource.host_connected_16x16);

            this.mHostNameColumnHeader.AddColumnImage(PluginResource.host_disconnected_16x16);

            this.mHostNameColumnHeader.ColumnImageCount = 2;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Setting this moves the Hosts subscription from the old root to the new one and rebuilds
        /// the list. The same root, a null value, or a root whose ManagedObject is null is ignored,
        /// and the current rows stay as they are.
        /// </summary>
        public RootNode SelectedRootNode
        {
            get
            {
                return mSelectedRootNode;
            }
            set
            {
                if (value == mSelectedRootNode ||
                    value == null ||
                    value.ManagedObject == null)
                {
                    return;
                }

                if (mSelectedRootNode != null)
                {
                    // The old root must be unsubscribed before the field is replaced; otherwise
                    // its host arrivals and departures would keep reaching OnRootNodeChanged.
                    mSelectedRootNode.UnsubscribePropertyListener((VirtualInfrastructure.PropertyPath)VmomiSupport.MetaTypes.Dorsalix.ServiceInstance.PropertyPath.Content.Hosts,
                            this.OnRootNodeChanged);
                }
                this.mSelectedRootNode = value;
                if (mSelectedRootNode != null)
                {
                    this.mSelectedRootNode.SubscribePropertyListener((VirtualInfrastructure.PropertyPath)VmomiSupport.MetaTypes.Dorsalix.ServiceInstance.PropertyPath.Content.Hosts,
                            this.OnRootNodeChanged);
                    this.InitializeHostList();
                }
                return;
            }
        }
        #endregion
        #region Initialization
        /// <summary>
        /// Rebuilds every row from the current children of the selected root. Any existing per-host
        /// subscriptions are dropped first, so a rebuild does not leave duplicates. This runs on
        /// every change of root and every time the view becomes visible.
        /// </summary>
        private void InitializeHostList()
        {
            if (mHostItems != null)
            {
                this.UnregisterHostsListeners();
                mHostItems.Clear();
            }

            // Reading Handle forces the window handle to be created; Invoke and BeginInvoke, used
            // by the update handlers, need a handle to post to the control's thread.
            IntPtr tmpIntPtr = base.Handle;

            mHostListViewEx.Items.Clear();
            foreach (InventoryTreeNode childNode in this.mSelectedRootNode.ChildNodes)
            {
                // Each child is treated as a host; the row is filled from the summary the node
                // already holds, and later changes come through the subscription.
                HostSystemNode hostNode = childNode as HostSystemNode;
                ListViewItem tmpHostItem = new ListViewItem();
                AddItemIntoListView(tmpHostItem, hostNode, hostNode.Summary);                
                mHostItems.Add(hostNode, tmpHostItem);
                // Summary subscriptions are made only while the view is shown. RefreshData then
                // asks for a current summary, so the rows fill in without waiting for the next
                // change.
                if (base.Visible)
                {
                    hostNode.SubscribePropertyListener((VirtualInfrastructure.PropertyPath)VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary, this.OnRootNodeChanged);
                    hostNode.RefreshData(new VirtualInfrastructure.PropertyPath[] { (VirtualInfrastructure.PropertyPath)VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary });
                }
            }

            if (base.Visible)
            {
                this.mListeningHostsSummary = true;
            }
            
        }
        #endregion

        #region Register callback
        /// <summary>
        /// Removes the Summary subscription from every host in the map, but only while the flag
        /// says they are active, so a second call does nothing.
        /// </summary>
        private void UnregisterHostsListeners()
        {
            if (this.mListeningHostsSummary)
            {
                foreach (HostSystemNode hostNode in this.mHostItems.Keys)
                {
                    hostNode.UnsubscribePropertyListener((VirtualInfrastructure.PropertyPath)VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary, this.OnRootNodeChanged);
                }
                this.mListeningHostsSummary = false;
            }
        }

        /// <summary>
        /// Subscribes only hosts whose rows are still in the list control and requests a fresh
        /// summary for each. The flag ends up true whether or not any subscriptions were made.
        /// </summary>
        private void RegisterHostsListeners()
        {
            if (!this.mListeningHostsSummary)
            {
                foreach (HostSystemNode hostNode in this.mHostItems.Keys)
                {
                    ListViewItem item = this.mHostItems[hostNode];
                    if (this.mHostListViewEx.Items.Contains(item))
                    {
                        hostNode.SubscribePropertyListener((VirtualInfrastructure.PropertyPath)VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary, this.OnRootNodeChanged);
                        hostNode.RefreshData(new VirtualInfrastructure.PropertyPath[] { (VirtualInfrastructure.PropertyPath)VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary });
                    }
                }
            }
            this.mListeningHostsSummary = true;
        }
        #endregion

        #region ViewEx handlers
        /// <summary>
        /// Becoming visible rebuilds the list with live summaries. Becoming hidden drops the
        /// per-host subscriptions, which stops summary traffic while nothing is shown, while the
        /// root's Hosts subscription stays in place.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (base.Visible)
            {
                this.InitializeHostList();
            }
            else if (!base.Visible && this.mListeningHostsSummary)
            {
                this.UnregisterHostsListeners();
            }
        }
        #endregion

        #region Property collector
        /// <summary>
        /// Receives both the root's Hosts updates and each host's Summary updates. An enter update
        /// adds a row and a leave update removes one. For a modify update, only changes to the
        /// Summary property are applied; changes to other properties in the same set are skipped.
        /// </summary>
        private void OnRootNodeChanged(XhmObjectUpdateArray updates)
        {
            foreach (XhmObjectUpdate update in updates)
            {                
                Vmomi.Core.PropertyCollector.ObjectUpdate.Kind updateKind = update.Kind_;
                switch (updateKind)
                {
                    case Vmomi.Core.PropertyCollector.ObjectUpdate.Kind.enter:
                        this.OnHostAdded(update.Node as HostSystemNode);
                        break;

                    case Vmomi.Core.PropertyCollector.ObjectUpdate.Kind.leave:
                        this.OnHostRemoved(update.Node as HostSystemNode);
                        break;

                    case Vmomi.Core.PropertyCollector.ObjectUpdate.Kind.modify :
                        // A single modify update can carry several changes, so the change set is
                        // walked and each Summary value is passed on along with the host node it
                        // belongs to.
                        foreach (Vmomi.Core.PropertyCollector.Change change in (ArrayObject)update.ChangeSet) 
                        {   
                            if (change.Name == (VirtualInfrastructure.PropertyPath)VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary)
                            {
                                this.OnHostSummaryUpdated(update.Node as HostSystemNode, change.Val as Vmomi.Host.Summary);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Applies a new summary to the host's row. The row change is queued with BeginInvoke, so
        /// this call returns without waiting for the control's thread.
        /// </summary>
        private void OnHostSummaryUpdated(HostSystemNode hostNode, Vmomi.Host.Summary summary)
        {
            if (hostNode == null)
            {
                return;
            }

            lock (this.mLock)
            {
                // Updates for hosts without a row are dropped. The check is made under the lock,
                // so a removal cannot take the row between the check and the read below.
                if (!this.mHostItems.ContainsKey(hostNode))
                {
                    return;
                }
                MethodInvoker invoker = null;
                // An update that arrives after the view has stopped listening also removes that
                // host's subscription, so summaries that were still in flight do not keep coming.
                if (!this.mListeningHostsSummary)
                {
                    hostNode.UnsubscribePropertyListener((VirtualInfrastructure.PropertyPath)VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary, this.OnRootNodeChanged);
                }

                ListViewItem item = this.mHostItems[hostNode];
                // The invoker captures the item, host and summary from this call, so UpdateItem
                // later works on exactly these values even if another update arrives before it
                // runs.
                if (this.mHostListViewEx.Items.Contains(item))
                {
                    if (invoker == null)
                    {
                        invoker = delegate()
                        {
                            this.UpdateItem(item, hostNode, summary);
                        };
                    }
                    BeginInvoke(invoker);
                }
            }
        }
        #endregion      

        #region ListView operations
        /// <summary>
        /// The Tag is set before the row is added, so the row carries its item info from the start.
        /// An exception while building sub-items or adding the row is logged and swallowed, and
        /// EndUpdate is still reached afterwards.
        /// </summary>
        private void AddItemIntoListView(ListViewItem item, HostSystemNode hostNode, Vmomi.Host.Summary summary)
        {
            item.Tag = this.mHostListViewEx.CreateItemInfo(hostNode);
            this.mHostListViewEx.BeginUpdate();
            try
            {
                AddSubItems(item, hostNode, summary);
                this.mHostListViewEx.Items.Add(item);
            }
            catch (Exception ex)
            {
                Logger.Log.Trace(ex);
            }

            this.mHostListViewEx.EndUpdate();
        }

        /// <summary>
        /// Builds the sub-items in column order. When part of the summary is missing, the meters
        /// get -1 and the text columns get empty strings, so every row has the same number of
        /// sub-items that UpdateItem later addresses by index.
        /// </summary>
        private void AddSubItems(ListViewItem item, HostSystemNode hostNode, Vmomi.Host.Summary summary)
        {
            if (hostNode == null)
            {
                return;
            }
            this.mHostListViewEx.AddTextSubItem(item, "", HostListView.NAME_COLUMN_INDEX, hostNode.Name);
            TextObject txtObject = mHostListViewEx.GetObject(item.SubItems[0]) as TextObject;
            // The disconnected image is the default; it changes only when the summary reports a
            // connected state.
            txtObject.ImageIndex = (int)HostNodeImageIndex.DisconnectedImageIndex;

            if (summary != null && summary.Runtime != null)
            {
                string state = Helper.FormatHostConnectionState(summary.Runtime.ConnectionState);
                this.mHostListViewEx.AddTextSubItem(item, "", HostListView.STATE_COLUMN_INDEX, state);
                if (summary.Runtime.ConnectionState == Vmomi.HostSystem.ConnectionState.connected)
                {
                    txtObject.ImageIndex = (int)HostNodeImageIndex.ConnectedImageIndex;
                }
            }
            else
            {
                this.mHostListViewEx.AddTextSubItem(item, "", HostListView.STATE_COLUMN_INDEX, System.String.Empty);
            }

            if (summary != null && 
                summary.QuickStats_ != null && 
                summary.Hardware != null &&
                summary.Hardware.NumCpuCores != 0 &&
                summary.Hardware.CpuMhz != 0)
            {
                // This percentage is the overall CPU use divided by cores times clock speed. For
                // example, 2400 used with 4 cores at 2000 gives 240000 / 8000 = 30. The arithmetic
                // is on nullable values, so a null operand gives null, which is shown as -1.
                int? tmpCpu = (summary.QuickStats_.OverallCpuUsage * 100) / (summary.Hardware.NumCpuCores * summary.Hardware.CpuMhz);                
                this.mHostListViewEx.AddMeterSubItem(item, "", HostListView.CPUUSAGE_COLUMN_INDEX, tmpCpu.HasValue ? tmpCpu.Value : -1);
            }
            else
            {
                this.mHostListViewEx.AddMeterSubItem(item, "", HostListView.CPUUSAGE_COLUMN_INDEX, -1);
            }

            if (summary != null &&
                summary.QuickStats_ != null &&
                summary.Hardware != null &&
                summary.Hardware.MemorySize != 0)
            {
                // Memory size is divided by 1024*1024 before the percentage is taken. For example,
                // usage 4096 with a size of 8589934592 gives 409600 / 8192 = 50. The zero-size
                // check above keeps the divisor from being zero for sizes of at least 1024*1024.
                int tmpMem = Convert.ToInt32((summary.QuickStats_.OverallMemoryUsage * 100) / (summary.Hardware.MemorySize / (1024 * 1024)));                
                this.mHostListViewEx.AddMeterSubItem(item, "", HostListView.MEMUSAGE_COLUMN_INDEX, tmpMem);
            }
            else
            {
                this.mHostListViewEx.AddMeterSubItem(item, "", HostListView.MEMUSAGE_COLUMN_INDEX, -1);
            }

            if (summary != null && summary.Hardware != null)
            {
                // Memory size is formatted with two decimal places and a divisor of 1024 per step.
                String formattedMem = Common.Format.Storage(summary.Hardware.MemorySize, 2, "", "m", "B", 1024);
                this.mHostListViewEx.AddTextSubItem(item, "", HostListView.MEMSIZE_COLUMN_INDEX, formattedMem);
                this.mHostListViewEx.AddNumericSubItem(item, "", HostListView.CPUCOUNT_COLUMN_INDEX, summary.Hardware.NumCpuCores.ToString());
                this.mHostListViewEx.AddNumericSubItem(item, "", HostListView.NICCOUNT_COLUM_INDEX, summary.Hardware.NumNics.ToString());
            }
            else
            {
                this.mHostListViewEx.AddTextSubItem(item, "", HostListView.MEMSIZE_COLUMN_INDEX, System.String.Empty);
                this.mHostListViewEx.AddNumericSubItem(item, "", HostListView.CPUCOUNT_COLUMN_INDEX, String.Empty);
                this.mHostListViewEx.AddNumericSubItem(item, "", HostListView.NICCOUNT_COLUM_INDEX, String.Empty);
            }
        }

        /// <summary>
        /// Updates a row that AddSubItems has already built. Parts of the summary that are null
        /// leave their columns as they were, and a null summary changes nothing. The
        /// BeginUpdate/EndUpdate pair batches the changes into one repaint.
        /// </summary>
        private void UpdateItem(ListViewItem item, HostSystemNode hostNode, Vmomi.Host.Summary summary)
        {
            if (item == null || summary == null)
            {
                return;
            }

            this.mHostListViewEx.BeginUpdate();

            if (summary.Runtime != null)
            {
                this.mHostListViewEx.UpdateTextSubitem(item, HostListView.STATE_COLUMN_INDEX,
                        Helper.FormatHostConnectionState(summary.Runtime.ConnectionState));
                TextObject txtObject = this.mHostListViewEx.GetObject(item.SubItems[0]) as TextObject;
                if (summary.Runtime.ConnectionState == Vmomi.HostSystem.ConnectionState.connected)
                {
                    txtObject.ImageIndex = (int)HostNodeImageIndex.ConnectedImageIndex;
                }
                else
                {
                    txtObject.ImageIndex = (int)HostNodeImageIndex.DisconnectedImageIndex;
                }
            }

            if (summary.QuickStats_ != null &&
                summary.Hardware != null)
            {
                MeterObject meterObject = this.mHostListViewEx.GetObject(item.SubItems[HostListView.CPUUSAGE_COLUMN_INDEX]) as MeterObject;
                // Unlike AddSubItems, a missing or zero value shows as 0 rather than -1.
                // GetValueOrDefault turns a null result into 0.
                int tmp = (summary.QuickStats_.OverallCpuUsage != 0 &&
                    summary.Hardware.NumCpuCores != 0 &&
                    summary.Hardware.CpuMhz != 0) ?
                        ((summary.QuickStats_.OverallCpuUsage * 100) / (summary.Hardware.NumCpuCores * summary.Hardware.CpuMhz)).GetValueOrDefault() : 0;
                // A meter is repainted only when its level actually changes, so repeated identical
                // summaries do not cause redraws.
                if (meterObject.Level != tmp)
                {
                    meterObject.Level = tmp;
                    meterObject.Invalidate(false);
                }

                meterObject = this.mHostListViewEx.GetObject(item.SubItems[HostListView.MEMUSAGE_COLUMN_INDEX]) as MeterObject;
                tmp = (summary.QuickStats_.OverallMemoryUsage != 0 &&
                    summary.Hardware.MemorySize != 0) ?
                        Convert.ToInt32((summary.QuickStats_.OverallMemoryUsage * 100) / (summary.Hardware.MemorySize / (1024 * 1024))) : 0;
                if (meterObject.Level != tmp)
                {
                    meterObject.Level = tmp;
                    meterObject.Invalidate(false);
                }
            }

            if (summary.Hardware != null)
            {
                String formattedMem = Common.Format.Storage(summary.Hardware.MemorySize, 2, "", "m", "B", 1024);
                this.mHostListViewEx.UpdateSimpleTextSubitem(item, HostListView.MEMSIZE_COLUMN_INDEX, formattedMem);
                this.mHostListViewEx.UpdateSimpleTextSubitem(item, HostListView.CPUCOUNT_COLUMN_INDEX, summary.Hardware.NumCpuCores.ToString());
                this.mHostListViewEx.UpdateSimpleTextSubitem(item, HostListView.NICCOUNT_COLUM_INDEX, summary.Hardware.NumNics.ToString());
            }

            // The row's item info is pointed at the node that produced this update.
            ItemInfo info = item.Tag as ItemInfo;
            info.Tag = hostNode;

            this.mHostListViewEx.EndUpdate();
        }

        /// <summary>
        /// Adds a row for a host that has just appeared under the selected root. Hosts under any
        /// other parent, and hosts that already have a row, are ignored. The row is created with
        /// Invoke, which waits until the control's thread has added it to the list and the map.
        /// </summary>
        private void OnHostAdded(HostSystemNode hostNode)
        {
            MethodInvoker invoker = null;         

            if (hostNode == null || hostNode.ParentNode != this.mSelectedRootNode)
            {
                return;
            }

            lock (this.mLock)
            {
                if (!this.mHostItems.ContainsKey(hostNode))
                {
                    if (invoker == null)
                    {
                        invoker = delegate()
                        {                            
                            ListViewItem tmpHostItem = new ListViewItem();
                            AddItemIntoListView(tmpHostItem, hostNode, hostNode.Summary);
                            this.mHostItems.Add(hostNode, tmpHostItem);
                        };
                    }
                    Invoke(invoker);
                    // A new host gets a summary subscription only if the others are currently
                    // subscribed, keeping it consistent with the rest of the list.
                    if (base.Visible && this.mListeningHostsSummary)
                    {
                        hostNode.SubscribePropertyListener((VirtualInfrastructure.PropertyPath)VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary, this.OnRootNodeChanged);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the row of a host that has left the selected root. The host's summary
        /// subscription is dropped first, and the map entry is removed only after the control's
        /// thread has finished deleting the row.
        /// </summary>
        private void OnHostRemoved(HostSystemNode hostNode)
        {
            if (hostNode == null || hostNode.ParentNode != this.mSelectedRootNode)
            {
                return;
            }

            MethodInvoker invoker = null;          

            lock (this.mLock)
            {
                if (this.mListeningHostsSummary)
                {
                    hostNode.UnsubscribePropertyListener((VirtualInfrastructure.PropertyPath)VmomiSupport.MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary, this.OnRootNodeChanged);
                }                

                if (this.mHostItems.ContainsKey(hostNode))
                {
                    invoker = null;
                    {
                        ListViewItem item = this.mHostItems[hostNode];
                        if (this.mHostListViewEx.Items.Contains(item))
                        {
                            if (invoker == null)
                            {
                                invoker = delegate()
                                {
                                    this.mHostListViewEx.BeginUpdate();
                                    this.mHostListViewEx.RemoveItem(item, true);
                                    this.mHostListViewEx.EndUpdate();
                                };
                            }
                            Invoke(invoker);
                            this.mHostItems.Remove(hostNode);
                        }
                    }
                }
            }
        }
        #endregion

        #region Auto generated code
        /// <summary>
        /// Designer-built layout: a details-mode list with seven columns in the order the index
        /// constants assume. The two usage columns are meters and the remaining columns are text or
        /// integer columns; titles and layout values come from resources.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HostListView));
            this.mHostListViewEx = new EvteTo.CustomControls.ListViewEx();
            this.mHostNameColumnHeader = new EvteTo.CustomControls.ColumnHeaderEx();
            this.mStateColumnHeader = new EvteTo.CustomControls.ColumnHeaderEx();
            this.mCpuUsageColumnHeader = new EvteTo.CustomControls.ColumnHeaderEx();
            this.mMemUsageColumnHeader = new EvteTo.CustomControls.ColumnHeaderEx();
            this.mMemSizeColumnHeader = new EvteTo.CustomControls.ColumnHeaderEx();
            this.mCpuCountColumnHeader = new EvteTo.CustomControls.ColumnHeaderEx();
            this.mNicCountColumnHeader = new EvteTo.CustomControls.ColumnHeaderEx();
            this.SuspendLayout();
            // 
            // mHostListViewEx
            // 
            this.mHostListViewEx.AllowColumnReorder = true;
            this.mHostListViewEx.AlwaysFireBeforeAfterSelectEvent = false;
            this.mHostListViewEx.AntiAliasedText = false;
            this.mHostListViewEx.ApplyMultiSelectionChanges = false;
            this.mHostListViewEx.AutoResizeVertical = false;
            this.mHostListViewEx.AutoSizeColumn = false;
            this.mHostListViewEx.AutoSizeLastCol = false;
            this.mHostListViewEx.CacheFilteredItems = false;
            this.mHostListViewEx.CanSelectColumn = true;
            this.mHostListViewEx.CanSelectSubItem = true;
            this.mHostListViewEx.CanShowHeaderContextMenu = true;
            this.mHostListViewEx.CategoryFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.mHostListViewEx.CenterDraw = true;
            this.mHostListViewEx.ChangeSelectionOnRightClick = true;
            this.mHostListViewEx.CollapseExpandColumn = null;
            this.mHostListViewEx.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.mHostNameColumnHeader,
            this.mStateColumnHeader,
            this.mCpuUsageColumnHeader,
            this.mMemUsageColumnHeader,
            this.mMemSizeColumnHeader,
            this.mCpuCountColumnHeader,
            this.mNicCountColumnHeader});
            this.mHostListViewEx.ColumnsEx.Add(this.mHostNameColumnHeader);
            this.mHostListViewEx.ColumnsEx.Add(this.mStateColumnHeader);
            this.mHostListViewEx.ColumnsEx.Add(this.mCpuUsageColumnHeader);
            this.mHostListViewEx.ColumnsEx.Add(this.mMemUsageColumnHeader);
            this.mHostListViewEx.ColumnsEx.Add(this.mMemSizeColumnHeader);
            this.mHostListViewEx.ColumnsEx.Add(this.mCpuCountColumnHeader);
            this.mHostListViewEx.ColumnsEx.Add(this.mNicCountColumnHeader);
            this.mHostListViewEx.ComboBoxAutoSuggest = false;
            this.mHostListViewEx.DefaultFilterColumns = null;
            this.mHostListViewEx.DefaultImageColumn = 0;
            this.mHostListViewEx.DefaultImageColumnIndex = -1;
            this.mHostListViewEx.DefaultInlineEditColumnIndex = -1;
            this.mHostListViewEx.DefaultShowFiltering = false;
            this.mHostListViewEx.DesignProp = true;
            this.mHostListViewEx.DisplayMessage = "";
            resources.ApplyResources(this.mHostListViewEx, "mHostListViewEx");
            this.mHostListViewEx.DoubleBuffer = true;
            this.mHostListViewEx.DrawGrid = false;
            this.mHostListViewEx.EnableClipboardCopying = true;
            this.mHostListViewEx.EnableContextMenu = true;
            this.mHostListViewEx.EnableDelete = false;
            this.mHostListViewEx.EnableDrag = false;
            this.mHostListViewEx.EnableRename = false;
            this.mHostListViewEx.EnableSetRedraw = true;
            this.mHostListViewEx.EnableShowInView = false;
            this.mHostListViewEx.EnableShowInViewColor = false;
            this.mHostListViewEx.EnableSubitemSelection = false;
            this.mHostListViewEx.EndDrag = false;
            this.mHostListViewEx.EndTrack = true;
            this.mHostListViewEx.EscapeEdit = false;
            this.mHostListViewEx.FullRowSelect = true;
            this.mHostListViewEx.HasEmbeddedControls = false;
            this.mHostListViewEx.HasFilterControl = false;
            this.mHostListViewEx.HeaderColumnsWidthProp = "";
            this.mHostListViewEx.HeaderControlHeight = 17;
            this.mHostListViewEx.HeaderControlIntegral = 1;
            this.mHostListViewEx.HeaderDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.VISA;
            this.mHostListViewEx.InitialExpandState = true;
            this.mHostListViewEx.InsertItems = false;
            this.mHostListViewEx.IntegralHeight = false;
            this.mHostListViewEx.ItemHeight = 17;
            this.mHostListViewEx.Loading = false;
            this.mHostListViewEx.MatrixView = false;
            this.mHostListViewEx.MaxLengthInlineEditing = 80;
            this.mHostListViewEx.Name = "mHostListViewEx";
            this.mHostListViewEx.PropagateCheckboxStates = true;
            this.mHostListViewEx.RemoveSelectionOnClick = true;
            this.mHostListViewEx.RemovingItems = false;
            this.mHostListViewEx.SavePropWhenDestroyed = false;
            this.mHostListViewEx.SavePropWhenModified = true;
            this.mHostListViewEx.ShowLines = false;
            this.mHostListViewEx.SortedColumnProp = "";
            this.mHostListViewEx.SubitemSelectionIndex = -1;
            this.mHostListViewEx.TopLevelContextMenu = true;
            this.mHostListViewEx.UseCompatibleStateImageBehavior = false;
            this.mHostListViewEx.UseDefaultLinkColor = true;
            this.mHostListViewEx.UseHeaderFont = true;
            this.mHostListViewEx.UseInitialExpandState = true;
            this.mHostListViewEx.View = System.Windows.Forms.View.Details;
            // 
            // mHostNameColumnHeader
            // 
            this.mHostNameColumnHeader.AllowDuplicateText = true;
            this.mHostNameColumnHeader.AntiAliasedText = false;
            this.mHostNameColumnHeader.CanCollapseExpand = false;
            this.mHostNameColumnHeader.CanDisposeFont = true;
            this.mHostNameColumnHeader.CanDrag = true;
            this.mHostNameColumnHeader.CanEdit = false;
            this.mHostNameColumnHeader.CanEditMultiSelect = false;
            this.mHostNameColumnHeader.CanResize = true;
            this.mHostNameColumnHeader.CanShowHide = true;
            this.mHostNameColumnHeader.CanSort = true;
            this.mHostNameColumnHeader.CheckBoxImage = null;
            this.mHostNameColumnHeader.CheckBoxImageCount = 5;
            this.mHostNameColumnHeader.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
            this.mHostNameColumnHeader.CheckBoxTransparentColor = System.Drawing.Color.Empty;
            this.mHostNameColumnHeader.CollapseExpandImage = null;
            this.mHostNameColumnHeader.CollapseExpandImageCount = 2;
            this.mHostNameColumnHeader.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
            this.mHostNameColumnHeader.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.VISA;
            this.mHostNameColumnHeader.ColumnImage = null;
            this.mHostNameColumnHeader.ColumnImageCount = 1;
            this.mHostNameColumnHeader.ColumnImageCountEx = 1;
            this.mHostNameColumnHeader.ColumnImageEx = null;
            this.mHostNameColumnHeader.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Text;
            this.mHostNameColumnHeader.Custom = false;
            this.mHostNameColumnHeader.Disabled = false;
            this.mHostNameColumnHeader.HasCheckBox = false;
            this.mHostNameColumnHeader.HasMultiLineText = false;
            this.mHostNameColumnHeader.HasRadioButton = false;
            this.mHostNameColumnHeader.HdrColumnImageCount = 1;
            this.mHostNameColumnHeader.HdrImageIndex = 0;
            this.mHostNameColumnHeader.HeaderImage = null;
            this.mHostNameColumnHeader.Hidden = false;
            this.mHostNameColumnHeader.ImageOffset = 4;
            this.mHostNameColumnHeader.IntegralHeight = false;
            this.mHostNameColumnHeader.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
            this.mHostNameColumnHeader.LinkColor = System.Drawing.Color.Blue;
            this.mHostNameColumnHeader.LinkLabel = false;
            this.mHostNameColumnHeader.RadioButtonImage = null;
            this.mHostNameColumnHeader.RadioButtonImageCount = 6;
            this.mHostNameColumnHeader.RadioButtonTransparentColor = System.Drawing.Color.Empty;
            this.mHostNameColumnHeader.Selected = false;
            this.mHostNameColumnHeader.SortOrder = System.Windows.Forms.SortOrder.None;
            this.mHostNameColumnHeader.TagEx = null;
            resources.ApplyResources(this.mHostNameColumnHeader, "mHostNameColumnHeader");
            this.mHostNameColumnHeader.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
            this.mHostNameColumnHeader.TextEx = "";
            this.mHostNameColumnHeader.TextWrap = false;
            this.mHostNameColumnHeader.ToolTip = null;
            this.mHostNameColumnHeader.TransparentColor = System.Drawing.Color.Empty;
            this.mHostNameColumnHeader.ValidateValue = false;
            this.mHostNameColumnHeader.WidthEx = 145;
            // 
            // mStateColumnHeader
            // 
            this.mStateColumnHeader.AllowDuplicateText = true;
            this.mStateColumnHeader.AntiAliasedText = false;
            this.mStateColumnHeader.CanCollapseExpand = false;
            this.mStateColumnHeader.CanDisposeFont = true;
            this.mStateColumnHeader.CanDrag = true;
            this.mStateColumnHeader.CanEdit = false;
            this.mStateColumnHeader.CanEditMultiSelect = false;
            this.mStateColumnHeader.CanResize = true;
            this.mStateColumnHeader.CanShowHide = true;
            this.mStateColumnHeader.CanSort = true;
            this.mStateColumnHeader.CheckBoxImage = null;
            this.mStateColumnHeader.CheckBoxImageCount = 5;
            this.mStateColumnHeader.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
            this.mStateColumnHeader.CheckBoxTransparentColor = System.Drawing.Color.Empty;
            this.mStateColumnHeader.CollapseExpandImage = null;
            this.mStateColumnHeader.CollapseExpandImageCount = 2;
            this.mStateColumnHeader.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
            this.mStateColumnHeader.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.VISA;
            this.mStateColumnHeader.ColumnImage = null;
            this.mStateColumnHeader.ColumnImageCount = 1;
            this.mStateColumnHeader.ColumnImageCountEx = 1;
            this.mStateColumnHeader.ColumnImageEx = null;
            this.mStateColumnHeader.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Text;
            this.mStateColumnHeader.Custom = false;
            this.mStateColumnHeader.Disabled = false;
            this.mStateColumnHeader.HasCheckBox = false;
            this.mStateColumnHeader.HasMultiLineText = false;
            this.mStateColumnHeader.HasRadioButton = false;
            this.mStateColumnHeader.HdrColumnImageCount = 1;
            this.mStateColumnHeader.HdrImageIndex = 0;
            this.mStateColumnHeader.HeaderImage = null;
            this.mStateColumnHeader.Hidden = false;
            this.mStateColumnHeader.ImageOffset = 4;
            this.mStateColumnHeader.IntegralHeight = false;
            this.mStateColumnHeader.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
            this.mStateColumnHeader.LinkColor = System.Drawing.Color.Blue;
            this.mStateColumnHeader.LinkLabel = false;
            this.mStateColumnHeader.RadioButtonImage = null;
            this.mStateColumnHeader.RadioButtonImageCount = 6;
            this.mStateColumnHeader.RadioButtonTransparentColor = System.Drawing.Color.Empty;
            this.mStateColumnHeader.Selected = false;
            this.mStateColumnHeader.SortOrder = System.Windows.Forms.SortOrder.None;
            this.mStateColumnHeader.TagEx = null;
            resources.ApplyResources(this.mStateColumnHeader, "mStateColumnHeader");
            this.mStateColumnHeader.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
            this.mStateColumnHeader.TextEx = "";
            this.mStateColumnHeader.TextWrap = false;
            this.mStateColumnHeader.ToolTip = null;
            this.mStateColumnHeader.TransparentColor = System.Drawing.Color.Empty;
            this.mStateColumnHeader.ValidateValue = false;
            this.mStateColumnHeader.WidthEx = 114;
            // 
            // mCpuUsageColumnHeader
            // 
            this.mCpuUsageColumnHeader.AllowDuplicateText = true;
            this.mCpuUsageColumnHeader.AntiAliasedText = false;
            this.mCpuUsageColumnHeader.CanCollapseExpand = false;
            this.mCpuUsageColumnHeader.CanDisposeFont = true;
            this.mCpuUsageColumnHeader.CanDrag = true;
            this.mCpuUsageColumnHeader.CanEdit = false;
            this.mCpuUsageColumnHeader.CanEditMultiSelect = false;
            this.mCpuUsageColumnHeader.CanResize = true;
            this.mCpuUsageColumnHeader.CanShowHide = true;
            this.mCpuUsageColumnHeader.CanSort = true;
            this.mCpuUsageColumnHeader.CheckBoxImage = null;
            this.mCpuUsageColumnHeader.CheckBoxImageCount = 5;
            this.mCpuUsageColumnHeader.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
            this.mCpuUsageColumnHeader.CheckBoxTransparentColor = System.Drawing.Color.Empty;
            this.mCpuUsageColumnHeader.CollapseExpandImage = null;
            this.mCpuUsageColumnHeader.CollapseExpandImageCount = 2;
            this.mCpuUsageColumnHeader.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
            this.mCpuUsageColumnHeader.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.VISA;
            this.mCpuUsageColumnHeader.ColumnImage = ((System.Drawing.Bitmap)(resources.GetObject("mCpuUsageColumnHeader.ColumnImage")));
            this.mCpuUsageColumnHeader.ColumnImageCount = 2;
            this.mCpuUsageColumnHeader.ColumnImageCountEx = 1;
            this.mCpuUsageColumnHeader.ColumnImageEx = null;
            this.mCpuUsageColumnHeader.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Meter;
            this.mCpuUsageColumnHeader.Custom = false;
            this.mCpuUsageColumnHeader.Disabled = false;
            this.mCpuUsageColumnHeader.HasCheckBox = false;
            this.mCpuUsageColumnHeader.HasMultiLineText = false;
            this.mCpuUsageColumnHeader.HasRadioButton = false;
            this.mCpuUsageColumnHeader.HdrColumnImageCount = 1;
            this.mCpuUsageColumnHeader.HdrImageIndex = 0;
            this.mCpuUsageColumnHeader.HeaderImage = null;
            this.mCpuUsageColumnHeader.Hidden = false;
            this.mCpuUsageColumnHeader.ImageOffset = 4;
            this.mCpuUsageColumnHeader.IntegralHeight = false;
            this.mCpuUsageColumnHeader.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
            this.mCpuUsageColumnHeader.LinkColor = System.Drawing.Color.Blue;
            this.mCpuUsageColumnHeader.LinkLabel = false;
            this.mCpuUsageColumnHeader.RadioButtonImage = null;
            this.mCpuUsageColumnHeader.RadioButtonImageCount = 6;
            this.mCpuUsageColumnHeader.RadioButtonTransparentColor = System.Drawing.Color.Empty;
            this.mCpuUsageColumnHeader.Selected = false;
            this.mCpuUsageColumnHeader.SortOrder = System.Windows.Forms.SortOrder.None;
            this.mCpuUsageColumnHeader.TagEx = null;
            resources.ApplyResources(this.mCpuUsageColumnHeader, "mCpuUsageColumnHeader");
            this.mCpuUsageColumnHeader.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
            this.mCpuUsageColumnHeader.TextEx = "";
            this.mCpuUsageColumnHeader.TextWrap = false;
            this.mCpuUsageColumnHeader.ToolTip = null;
            this.mCpuUsageColumnHeader.TransparentColor = System.Drawing.Color.White;
            this.mCpuUsageColumnHeader.ValidateValue = false;
            this.mCpuUsageColumnHeader.WidthEx = 100;
            // 
            // mMemUsageColumnHeader
            // 
            this.mMemUsageColumnHeader.AllowDuplicateText = true;
            this.mMemUsageColumnHeader.AntiAliasedText = false;
            this.mMemUsageColumnHeader.CanCollapseExpand = false;
            this.mMemUsageColumnHeader.CanDisposeFont = true;
            this.mMemUsageColumnHeader.CanDrag = true;
            this.mMemUsageColumnHeader.CanEdit = false;
            this.mMemUsageColumnHeader.CanEditMultiSelect = false;
            this.mMemUsageColumnHeader.CanResize = true;
            this.mMemUsageColumnHeader.CanShowHide = true;
            this.mMemUsageColumnHeader.CanSort = true;
            this.mMemUsageColumnHeader.CheckBoxImage = null;
            this.mMemUsageColumnHeader.CheckBoxImageCount = 5;
            this.mMemUsageColumnHeader.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
            this.mMemUsageColumnHeader.CheckBoxTransparentColor = System.Drawing.Color.Empty;
            this.mMemUsageColumnHeader.CollapseExpandImage = null;
            this.mMemUsageColumnHeader.CollapseExpandImageCount = 2;
            this.mMemUsageColumnHeader.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
            this.mMemUsageColumnHeader.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.VISA;
            this.mMemUsageColumnHeader.ColumnImage = ((System.Drawing.Bitmap)(resources.GetObject("mMemUsageColumnHeader.ColumnImage")));
            this.mMemUsageColumnHeader.ColumnImageCount = 2;
            this.mMemUsageColumnHeader.ColumnImageCountEx = 1;
            this.mMemUsageColumnHeader.ColumnImageEx = null;
            this.mMemUsageColumnHeader.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Meter;
            this.mMemUsageColumnHeader.Custom = false;
            this.mMemUsageColumnHeader.Disabled = false;
            this.mMemUsageColumnHeader.HasCheckBox = false;
            this.mMemUsageColumnHeader.HasMultiLineText = false;
            this.mMemUsageColumnHeader.HasRadioButton = false;
            this.mMemUsageColumnHeader.HdrColumnImageCount = 1;
            this.mMemUsageColumnHeader.HdrImageIndex = 0;
            this.mMemUsageColumnHeader.HeaderImage = null;
            this.mMemUsageColumnHeader.Hidden = false;
            this.mMemUsageColumnHeader.ImageOffset = 4;
            this.mMemUsageColumnHeader.IntegralHeight = false;
            this.mMemUsageColumnHeader.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
            this.mMemUsageColumnHeader.LinkColor = System.Drawing.Color.Blue;
            this.mMemUsageColumnHeader.LinkLabel = false;
            this.mMemUsageColumnHeader.RadioButtonImage = null;
            this.mMemUsageColumnHeader.RadioButtonImageCount = 6;
            this.mMemUsageColumnHeader.RadioButtonTransparentColor = System.Drawing.Color.Empty;
            this.mMemUsageColumnHeader.Selected = false;
            this.mMemUsageColumnHeader.SortOrder = System.Windows.Forms.SortOrder.None;
            this.mMemUsageColumnHeader.TagEx = null;
            resources.ApplyResources(this.mMemUsageColumnHeader, "mMemUsageColumnHeader");
            this.mMemUsageColumnHeader.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
            this.mMemUsageColumnHeader.TextEx = "";
            this.mMemUsageColumnHeader.TextWrap = false;
            this.mMemUsageColumnHeader.ToolTip = null;
            this.mMemUsageColumnHeader.TransparentColor = System.Drawing.Color.White;
            this.mMemUsageColumnHeader.ValidateValue = false;
            this.mMemUsageColumnHeader.WidthEx = 100;
            // 
            // mMemSizeColumnHeader
            // 
            this.mMemSizeColumnHeader.AllowDuplicateText = true;
            this.mMemSizeColumnHeader.AntiAliasedText = false;
            this.mMemSizeColumnHeader.CanCollapseExpand = false;
            this.mMemSizeColumnHeader.CanDisposeFont = true;
            this.mMemSizeColumnHeader.CanDrag = true;
            this.mMemSizeColumnHeader.CanEdit = false;
            this.mMemSizeColumnHeader.CanEditMultiSelect = false;
            this.mMemSizeColumnHeader.CanResize = true;
            this.mMemSizeColumnHeader.CanShowHide = true;
            this.mMemSizeColumnHeader.CanSort = true;
            this.mMemSizeColumnHeader.CheckBoxImage = null;
            this.mMemSizeColumnHeader.CheckBoxImageCount = 5;
            this.mMemSizeColumnHeader.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
            this.mMemSizeColumnHeader.CheckBoxTransparentColor = System.Drawing.Color.Empty;
            this.mMemSizeColumnHeader.CollapseExpandImage = null;
            this.mMemSizeColumnHeader.CollapseExpandImageCount = 2;
            this.mMemSizeColumnHeader.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
            this.mMemSizeColumnHeader.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.VISA;
            this.mMemSizeColumnHeader.ColumnImage = null;
            this.mMemSizeColumnHeader.ColumnImageCount = 1;
            this.mMemSizeColumnHeader.ColumnImageCountEx = 1;
            this.mMemSizeColumnHeader.ColumnImageEx = null;
            this.mMemSizeColumnHeader.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Integer;
            this.mMemSizeColumnHeader.Custom = false;
            this.mMemSizeColumnHeader.Disabled = false;
            this.mMemSizeColumnHeader.HasCheckBox = false;
            this.mMemSizeColumnHeader.HasMultiLineText = false;
            this.mMemSizeColumnHeader.HasRadioButton = false;
            this.mMemSizeColumnHeader.HdrColumnImageCount = 1;
            this.mMemSizeColumnHeader.HdrImageIndex = 0;
            this.mMemSizeColumnHeader.HeaderImage = null;
            this.mMemSizeColumnHeader.Hidden = false;
            this.mMemSizeColumnHeader.ImageOffset = 4;
            this.mMemSizeColumnHeader.IntegralHeight = false;
            this.mMemSizeColumnHeader.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
            this.mMemSizeColumnHeader.LinkColor = System.Drawing.Color.Blue;
            this.mMemSizeColumnHeader.LinkLabel = false;
            this.mMemSizeColumnHeader.RadioButtonImage = null;
            this.mMemSizeColumnHeader.RadioButtonImageCount = 6;
            this.mMemSizeColumnHeader.RadioButtonTransparentColor = System.Drawing.Color.Empty;
            this.mMemSizeColumnHeader.Selected = false;
            this.mMemSizeColumnHeader.SortOrder = System.Windows.Forms.SortOrder.None;
            this.mMemSizeColumnHeader.TagEx = null;
            resources.ApplyResources(this.mMemSizeColumnHeader, "mMemSizeColumnHeader");
            this.mMemSizeColumnHeader.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
            this.mMemSizeColumnHeader.TextEx = "";
            this.mMemSizeColumnHeader.TextWrap = false;
            this.mMemSizeColumnHeader.ToolTip = null;
            this.mMemSizeColumnHeader.TransparentColor = System.Drawing.Color.Empty;
            this.mMemSizeColumnHeader.ValidateValue = false;
            this.mMemSizeColumnHeader.WidthEx = 104;
            // 
            // mCpuCountColumnHeader
            // 
            this.mCpuCountColumnHeader.AllowDuplicateText = true;
            this.mCpuCountColumnHeader.AntiAliasedText = false;
            this.mCpuCountColumnHeader.CanCollapseExpand = false;
            this.mCpuCountColumnHeader.CanDisposeFont = true;
            this.mCpuCountColumnHeader.CanDrag = true;
            this.mCpuCountColumnHeader.CanEdit = false;
            this.mCpuCountColumnHeader.CanEditMultiSelect = false;
            this.mCpuCountColumnHeader.CanResize = true;
            this.mCpuCountColumnHeader.CanShowHide = true;
            this.mCpuCountColumnHeader.CanSort = true;
            this.mCpuCountColumnHeader.CheckBoxImage = null;
            this.mCpuCountColumnHeader.CheckBoxImageCount = 5;
            this.mCpuCountColumnHeader.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
            this.mCpuCountColumnHeader.CheckBoxTransparentColor = System.Drawing.Color.Empty;
            this.mCpuCountColumnHeader.CollapseExpandImage = null;
            this.mCpuCountColumnHeader.CollapseExpandImageCount = 2;
            this.mCpuCountColumnHeader.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
            this.mCpuCountColumnHeader.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.VISA;
            this.mCpuCountColumnHeader.ColumnImage = null;
            this.mCpuCountColumnHeader.ColumnImageCount = 1;
            this.mCpuCountColumnHeader.ColumnImageCountEx = 1;
            this.mCpuCountColumnHeader.ColumnImageEx = null;
            this.mCpuCountColumnHeader.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Integer;
            this.mCpuCountColumnHeader.Custom = false;
            this.mCpuCountColumnHeader.Disabled = false;
            this.mCpuCountColumnHeader.HasCheckBox = false;
            this.mCpuCountColumnHeader.HasMultiLineText = false;
            this.mCpuCountColumnHeader.HasRadioButton = false;
            this.mCpuCountColumnHeader.HdrColumnImageCount = 1;
            this.mCpuCountColumnHeader.HdrImageIndex = 0;
            this.mCpuCountColumnHeader.HeaderImage = null;
            this.mCpuCountColumnHeader.Hidden = false;
            this.mCpuCountColumnHeader.ImageOffset = 4;
            this.mCpuCountColumnHeader.IntegralHeight = false;
            this.mCpuCountColumnHeader.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
            this.mCpuCountColumnHeader.LinkColor = System.Drawing.Color.Blue;
            this.mCpuCountColumnHeader.LinkLabel = false;
            this.mCpuCountColumnHeader.RadioButtonImage = null;
            this.mCpuCountColumnHeader.RadioButtonImageCount = 6;
            this.mCpuCountColumnHeader.RadioButtonTransparentColor = System.Drawing.Color.Empty;
            this.mCpuCountColumnHeader.Selected = false;
            this.mCpuCountColumnHeader.SortOrder = System.Windows.Forms.SortOrder.None;
            this.mCpuCountColumnHeader.TagEx = null;
            resources.ApplyResources(this.mCpuCountColumnHeader, "mCpuCountColumnHeader");
            this.mCpuCountColumnHeader.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
            this.mCpuCountColumnHeader.TextEx = "";
            this.mCpuCountColumnHeader.TextWrap = false;
            this.mCpuCountColumnHeader.ToolTip = null;
            this.mCpuCountColumnHeader.TransparentColor = System.Drawing.Color.Empty;
            this.mCpuCountColumnHeader.ValidateValue = false;
            this.mCpuCountColumnHeader.WidthEx = 90;
            // 
            // mNicCountColumnHeader
            // 
            this.mNicCountColumnHeader.AllowDuplicateText = true;
            this.mNicCountColumnHeader.AntiAliasedText = false;
            this.mNicCountColumnHeader.CanCollapseExpand = false;
            this.mNicCountColumnHeader.CanDisposeFont = true;
            this.mNicCountColumnHeader.CanDrag = true;
            this.mNicCountColumnHeader.CanEdit = false;
            this.mNicCountColumnHeader.CanEditMultiSelect = false;
            this.mNicCountColumnHeader.CanResize = true;
            this.mNicCountColumnHeader.CanShowHide = true;
            this.mNicCountColumnHeader.CanSort = true;
            this.mNicCountColumnHeader.CheckBoxImage = null;
            this.mNicCountColumnHeader.CheckBoxImageCount = 5;
            this.mNicCountColumnHeader.CheckBoxState = EvteTo.CustomControls.CheckBoxState.Unchecked;
            this.mNicCountColumnHeader.CheckBoxTransparentColor = System.Drawing.Color.Empty;
            this.mNicCountColumnHeader.CollapseExpandImage = null;
            this.mNicCountColumnHeader.CollapseExpandImageCount = 2;
            this.mNicCountColumnHeader.CollapseExpandTransparentColor = System.Drawing.Color.Empty;
            this.mNicCountColumnHeader.ColumnDrawStyle = EvteTo.CustomControls.HeaderDrawStyle.VISA;
            this.mNicCountColumnHeader.ColumnImage = null;
            this.mNicCountColumnHeader.ColumnImageCount = 1;
            this.mNicCountColumnHeader.ColumnImageCountEx = 1;
            this.mNicCountColumnHeader.ColumnImageEx = null;
            this.mNicCountColumnHeader.ColumnStyle = EvteTo.CustomControls.ColumnStyle.Integer;
            this.mNicCountColumnHeader.Custom = false;
            this.mNicCountColumnHeader.Disabled = false;
            this.mNicCountColumnHeader.HasCheckBox = false;
            this.mNicCountColumnHeader.HasMultiLineText = false;
            this.mNicCountColumnHeader.HasRadioButton = false;
            this.mNicCountColumnHeader.HdrColumnImageCount = 1;
            this.mNicCountColumnHeader.HdrImageIndex = 0;
            this.mNicCountColumnHeader.HeaderImage = null;
            this.mNicCountColumnHeader.Hidden = false;
            this.mNicCountColumnHeader.ImageOffset = 4;
            this.mNicCountColumnHeader.IntegralHeight = false;
            this.mNicCountColumnHeader.LinkBehavior = EvteTo.CustomControls.LinkBehavior.HoverUnderline;
            this.mNicCountColumnHeader.LinkColor = System.Drawing.Color.Blue;
            this.mNicCountColumnHeader.LinkLabel = false;
            this.mNicCountColumnHeader.RadioButtonImage = null;
            this.mNicCountColumnHeader.RadioButtonImageCount = 6;
            this.mNicCountColumnHeader.RadioButtonTransparentColor = System.Drawing.Color.Empty;
            this.mNicCountColumnHeader.Selected = false;
            this.mNicCountColumnHeader.SortOrder = System.Windows.Forms.SortOrder.None;
            this.mNicCountColumnHeader.TagEx = null;
            resources.ApplyResources(this.mNicCountColumnHeader, "mNicCountColumnHeader");
            this.mNicCountColumnHeader.TextBoxType = EvteTo.CustomControls.TextBoxType.Default;
            this.mNicCountColumnHeader.TextEx = "";
            this.mNicCountColumnHeader.TextWrap = false;
            this.mNicCountColumnHeader.ToolTip = null;
            this.mNicCountColumnHeader.TransparentColor = System.Drawing.Color.Empty;
            this.mNicCountColumnHeader.ValidateValue = false;
            this.mNicCountColumnHeader.WidthEx = 80;
            // 
            // HostListView
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mHostListViewEx);
            this.Name = "HostListView";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
