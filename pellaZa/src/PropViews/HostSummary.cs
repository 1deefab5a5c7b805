/*
 * Shows a summary panel for one host node: hardware facts, connection state, CPU and memory
 * meters, datastore and network lists, and a list of host commands. Setting SelectedHost swaps the
 * node and moves the connection-status handler to the new node's service. While the control is
 * visible, it also subscribes to Summary property updates and hands the node to the datastore and
 * network lists. OnVisibleChanged adds or removes that subscription as the control is shown or
 * hidden. Incoming changes reach OnDataUpdate, are posted to the UI thread with BeginInvoke and
 * drawn by OnSummaryUpdate, which builds the command list on first use and enables it only while
 * HostConnected holds.
 */
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using VirtualInfrastructure;
using VmomiSupport;
using Vmomi.Host;
using static Vmomi.HostSystem;
using static Vmomi.Core.PropertyCollector;
using VpxClientCommon;
using pellaZa.Common;
using pellaZa.Common.Controls;
using torveTia;
using T = VmomiSupport.MetaTypes.Dorsalix.HostSystem;
using EvteTo.CustomControls;
using static torveTia.Logger;


namespace pellaZa.PropViews
{
   internal class HostSummary : ViewData
   {
      /// <summary>
      /// Created by InitCommandList on the first rendered summary; they stay null until then.
      /// </summary>
      CommandListItem mCommandItemReboot;
      CommandListItem mCommandItemShutdown;
      CommandListItem mCommandItemConsole;
      CommandListItem mCommandItemNewVM;

      SlidePanel slidePanelGeneral;
      SlidePanel slidePanelCommands;
      SlidePanel slidePanelResources;
      System.Windows.Forms.Label staticManufacturer;
      System.Windows.Forms.Label staticModel;
      System.Windows.Forms.Label staticProcessorSockets;
      System.Windows.Forms.Label staticProcessorType;
      System.Windows.Forms.Label staticCpuCores;
      System.Windows.Forms.Label staticVirtualMachine;
      System.Windows.Forms.Label staticLogicalProcessors;
      System.Windows.Forms.Label staticState;
      System.Windows.Forms.Label staticNumOfNics;
      Label staticCorePerSocket;
      TableLayoutPanel mGeneralSettingsPanel;
      Label mLabelManufacturer;
      Label mLabelModel;
      Label mLabelCPUCores;
      Label mLabelProcessorType;
      Label mLabelProcessorSockets;
      Label mLabelCoresPerSocket;
      Label mLabelLogicalProcessor;
      Label mLabelVirtualMachine;
      Label mLabelNumOfNics;
      Label mLabelState;
      MeterControl mCpuMeter;
      MeterControl mMemMeter;
      Label staticCpuHeader;
      Label staticCapacityResourcesMemory;
      Label staticCapacityResourcesCPU;
      Label staticMemHeader;
      Label mLabelResourcesMemory;
      Label mLabelResourcesCpu;
      Label mLabelMemUtilization;
      Label mLabelCpuUtilization;
      CommandList mCommandList;
      DatastoreListView mDatastoreListView;
      NetworkListView mNetworkListView;
      HostNetworkList mHostNetworkList;
      /// <summary>
      /// Host being shown; null until SelectedHost first receives a node with a managed object,
      /// owner and service.
      /// </summary>
      HostSystemNode mHostNode;

      public HostSummary()
      {
         InitializeComponent();
         // Wraps the network list view, so it must follow InitializeComponent, which creates that
         // view.
         mHostNetworkList = new HostNetworkList(mNetworkListView);
      }

      public HostSystemNode SelectedHost {
         get {
            return mHostNode;
         }
         set {
            // An incomplete node is ignored silently: the previous host, its subscriptions and its
            // displayed data stay in place.
            if (value == null || value.ManagedObject == null || value.Owner == null || value.Owner.Service == null) {
               return;
            }
            // The Summary subscription exists only while visible, so it is removed only under the
            // same condition.
            if (mHostNode != null && Visible) {
               mHostNode.UnsubscribePropertyListener(T.PropertyPath.Summary, OnDataUpdate);
            }
            // The connection handler is attached whatever the visibility, so it is always detached
            // from the old service before the swap; setting the same node again therefore leaves
            // one handler, not two.
            if (mHostNode != null) {
               mHostNode.Owner.Service.ConnectionStatusChangedListener -= Service_ConnectionStatusChangedListener;
            }
            mHostNode = value;
            if (Visible) {
               // Draws the cached summary at once, then subscribes and asks for a refresh so newer
               // data arrives through OnDataUpdate.
               OnSummaryUpdate(mHostNode.Summary);
               mHostNode.SubscribePropertyListener(T.PropertyPath.Summary, OnDataUpdate);
               mHostNode.RefreshData(new PropertyPath[] { T.PropertyPath.Summary });
               mDatastoreListView.DataNode = mHostNode;
               mHostNetworkList.SelectedHostNode = mHostNode;
            }

            mHostNode.Owner.Service.ConnectionStatusChangedListener += Service_ConnectionStatusChangedListener;
         }
      }

      protected override void OnVisibleChanged(EventArgs e)
      {
         if (mHostNode != null) {
            if (Visible) {
               mHostNode.SubscribePropertyListener(T.PropertyPath.Summary, OnDataUpdate);
               mHostNode.RefreshData(new PropertyPath[] { T.PropertyPath.Summary });
               mDatastoreListView.DataNode = mHostNode;
               mHostNetworkList.SelectedHostNode = mHostNode;
               OnSummaryUpdate(mHostNode.Summary);
            }
            else {
               mHostNode.UnsubscribePropertyListener(T.PropertyPath.Summary, OnDataUpdate);
               // Only the datastore list is cleared on hide; the network list keeps its host until
               // the next show or host change.
               mDatastoreListView.DataNode = null;
            }
         }
         base.OnVisibleChanged(e);
      }

      /// <summary>
      /// Acts only on modify updates for the current node that carry the Summary property; every
      /// other update in the batch is skipped.
      /// </summary>
      void OnDataUpdate(XhmObjectUpdateArray updates)
      {
         foreach (XhmObjectUpdate update in updates) {
            if (update.Node == mHostNode && update.Kind_ == ObjectUpdate.Kind.modify) {
               MethodInvoker invoker = null;
               foreach (Change change in update.ChangeSet) {
                  if (change.Name == T.PropertyPath.Summary) {
                     if (invoker == null) {
                        invoker = delegate()
                                     {
                                        OnSummaryUpdate(change.Val as Summary);
                                     };
                     }
                     // Queues the redraw on the control's thread without blocking the caller, so
                     // the labels are touched only from the UI thread.
                     BeginInvoke(invoker);
                  }
               }
            }
         }
      }

      void OnSummaryUpdate(Summary newSummary)
      {
         // A null summary leaves every label and meter as it was.
         if (newSummary == null)
            return;

         int processorCores = 0;
         int processorSockets = 0;
         int processorThreads = 0;
			float cores = 0;
         if (newSummary.Hardware != null) {
            mLabelManufacturer.Text = newSummary.Hardware.Vendor;
            mLabelModel.Text = newSummary.Hardware.Model;
            processorCores = newSummary.Hardware.NumCpuCores;
            processorSockets = newSummary.Hardware.NumCpuPkgs;
            processorThreads = newSummary.Hardware.NumCpuThreads;

				// MHz to GHz as a float, e.g. 2400 MHz becomes 2.4. Without Hardware, cores and
				// processorCores stay 0, so the capacity label below shows 0.
				cores = newSummary.Hardware.CpuMhz / 1000f;
            // The plural format is chosen for more than one core; 0 or 1 core uses the singular
            // one.
            string format = processorCores > 1 ? PluginResource.HostSummary_CPUsGHz : PluginResource.HostSummary_CPUGHz;
            mLabelCPUCores.Text = String.Format(format, processorCores.ToString(), cores.ToString());
            mLabelProcessorSockets.Text = processorSockets.ToString();
            mLabelLogicalProcessor.Text = processorThreads.ToString();
            mLabelCoresPerSocket.Text = string.Empty;
            // Guards the division when no socket count is reported; integer division gives 12
            // cores over 2 sockets as 6, and 6 over 4 as 1.
            if (processorSockets != 0) {
               mLabelCoresPerSocket.Text = (processorCores / processorSockets).ToString();
            }
            mLabelProcessorType.Text = newSummary.Hardware.CpuModel;
            // The VM count is the node's child count, not a value from the summary.
            mLabelVirtualMachine.Text = (mHostNode == null) ? "0" : mHostNode.ChildCount.ToString();
            mLabelNumOfNics.Text = newSummary.Hardware.NumNics.ToString();
         }
         if (newSummary.Runtime != null) {
            // Runtime only gates the update; the text comes from the node's own ConnectionState.
            mLabelState.Text = Common.Helper.FormatHostConnectionState(mHostNode.ConnectionState);
         }
			mLabelResourcesCpu.Text = String.Format(PluginResource.HostSummary_XGHz, processorCores, cores.ToString());
			// Missing quick stats show as 0 MHz, while the meter value below is left unchanged in
			// that case.
			int num = newSummary.QuickStats_ != null && newSummary.QuickStats_.OverallCpuUsage != null ? (int)newSummary.QuickStats_.OverallCpuUsage : 0;
			mLabelCpuUtilization.Text = String.Format(PluginResource.Common_Util_ParamsMHz, num);
         if (newSummary.Hardware != null) {
            // Capacity is per-core speed times cores, e.g. 2400 MHz × 8 = 19200, the scale for the
            // OverallCpuUsage value.
            mCpuMeter.Maximum = newSummary.Hardware.CpuMhz * processorCores;
         }
         if (newSummary.QuickStats_ != null && newSummary.QuickStats_.OverallCpuUsage != null) {
            mCpuMeter.Value = (int)newSummary.QuickStats_.OverallCpuUsage;
         }
         if (newSummary.Hardware != null) {
					mLabelResourcesMemory.Text = Format.Storage(newSummary.Hardware.MemorySize, 2, null, "m", "B", 1024);
         }
			num = newSummary.QuickStats_ != null && newSummary.QuickStats_.OverallMemoryUsage != null ? (int)newSummary.QuickStats_.OverallMemoryUsage : 0;
			mLabelMemUtilization.Text = Format.Storage(num, 2, "m", "m", "B", 1024);
         if (newSummary.Hardware != null) {
            // Dividing by 1024*1024 sets the scale, e.g. 8589934592 becomes 8192, and
            // OverallMemoryUsage is then set directly as the value.
            mMemMeter.Maximum = newSummary.Hardware.MemorySize / (1024 * 1024);
         }
         if (newSummary.QuickStats_ != null && newSummary.QuickStats_.OverallMemoryUsage != null) {
            mMemMeter.Value = (int) newSummary.QuickStats_.OverallMemoryUsage;
         }
         // The empty-list check makes the items and the ItemClicked handler get added only once.
         if (mCommandList.Items.Count == 0) {
            InitCommandList();
         }
         // Enabled state is recomputed on each summary as well as on each service connection
         // change.
         mCommandList.Enabled = HostConnected;
      }

      /// <summary>
      /// True only with a host, a connected host state and a connected owning service; any one
      /// failing disables the commands.
      /// </summary>
      bool HostConnected {
         get {
            return mHostNode != null && mHostNode.ConnectionState == ConnectionState.connected && mHostNode.Owner.Service.IsConnected;
         }
      }

      void Service_ConnectionStatusChangedListener(ServiceDetails args)
      {
         mCommandList.Enabled = HostConnected;
      }

      void InitCommandList()
      {
         // Image indices follow Add order: 0 reboot, 1 shutdown, 2 console, 3 convert, 4 new VM;
         // the indices passed below refer to these.
         ImageList il = new ImageList();
         il.ImageSize = new Size(16, 16);
         il.ColorDepth = ColorDepth.Depth16Bit;
         il.Images.Add(PluginResource.Host_Reboot16);
         il.Images.Add(PluginResource.Host_Shutdown16);
         il.Images.Add(PluginResource.Console16);
         il.Images.Add(PluginResource.ConvertToVShpere16);
         il.Images.Add(PluginResource.New_VM);
         mCommandList.ImageList = il;
         // Tags are the keys matched by the switch in mCommandList_ItemClicked, so renaming one
         // requires changing both.
         mCommandItemNewVM = mCommandList.Items.Add(PluginResource.HostSummary_NewVM_Command_Title, 4, "NewVM");
         mCommandItemReboot = mCommandList.Items.Add(PluginResource.HostSummary_RebootCommand, 0, "Reboot");
         mCommandItemShutdown = mCommandList.Items.Add(PluginResource.HostSummary_ShutdownCommand, 1, "Shutdown");
         mCommandItemConsole = mCommandList.Items.Add(PluginResource.HostSummary_ConsoleCommand, 2, "OpenConsole");
         mCommandItemConsole.Visible = false;
         mCommandList.ItemClicked += mCommandList_ItemClicked;
         // Resizes the commands panel to fit the items just added.
         slidePanelCommands.ShrinkWrap();
      }

      void mCommandList_ItemClicked(object sender, CommandListItem item)
      {
         // Clicks before any host is selected do nothing.
         if (mHostNode == null) {
            return;
         }
         try {
            string tag = item.Tag as string;
            // A tag with no matching case, or a non-string tag, does nothing.
            switch (tag) {
               case "Shutdown":
                  UiCommands.Host.Shutdown(mHostNode);
                  break;
               case "Reboot":
                  UiCommands.Host.Reboot(mHostNode);
                  break;
               case "OpenConsole":
                  UiCommands.Host.OpenConsole(mHostNode);
                  break;
               case "ConvertVM":
                  UiCommands.Host.Convert(mHostNode);
                  break;
               case "NewVM":
                  UiCommands.Host.CreateVM(mHostNode);
                  break;
            }
         }
         catch (Exception ex) {
            // Failures from a command are traced and swallowed, so they never escape the click
            // handler.
            Log.Trace(ex);
         }
      }

		/// <summary>
		/// Builds the three slide panels and their children; most sizes, positions and texts come
		/// from the resource file via ApplyResources, and both meters start at maximum 100 and
		/// value 0 until the first summary replaces them.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HostSummary));
			this.slidePanelResources = new pellaZa.Common.Controls.SlidePanel();
			this.mNetworkListView = new pellaZa.PropViews.NetworkListView();
			this.mDatastoreListView = new pellaZa.PropViews.DatastoreListView();
			this.mLabelCpuUtilization = new System.Windows.Forms.Label();
			this.mLabelMemUtilization = new System.Windows.Forms.Label();
			this.mLabelResourcesMemory = new System.Windows.Forms.Label();
			this.mLabelResourcesCpu = new System.Windows.Forms.Label();
			this.staticCapacityResourcesMemory = new System.Windows.Forms.Label();
			this.staticCapacityResourcesCPU = new System.Windows.Forms.Label();
			this.staticMemHeader = new System.Windows.Forms.Label();
			this.staticCpuHeader = new System.Windows.Forms.Label();
			this.mMemMeter = new EvteTo.CustomControls.MeterControl();
			this.mCpuMeter = new EvteTo.CustomControls.MeterControl();
			this.slidePanelGeneral = new pellaZa.Common.Controls.SlidePanel();
			this.mGeneralSettingsPanel = new System.Windows.Forms.TableLayoutPanel();
			this.staticState = new System.Windows.Forms.Label();
			this.staticCorePerSocket = new System.Windows.Forms.Label();
			this.staticNumOfNics = new System.Windows.Forms.Label();
			this.staticLogicalProcessors = new System.Windows.Forms.Label();
			this.staticVirtualMachine = new System.Windows.Forms.Label();
			this.staticProcessorSockets = new System.Windows.Forms.Label();
			this.staticProcessorType = new System.Windows.Forms.Label();
			this.staticCpuCores = new System.Windows.Forms.Label();
			this.staticManufacturer = new System.Windows.Forms.Label();
			this.staticModel = new System.Windows.Forms.Label();
			this.mLabelManufacturer = new System.Windows.Forms.Label();
			this.mLabelModel = new System.Windows.Forms.Label();
			this.mLabelCPUCores = new System.Windows.Forms.Label();
			this.mLabelProcessorType = new System.Windows.Forms.Label();
			this.mLabelProcessorSockets = new System.Windows.Forms.Label();
			this.mLabelCoresPerSocket = new System.Windows.Forms.Label();
			this.mLabelLogicalProcessor = new System.Windows.Forms.Label();
			this.mLabelVirtualMachine = new System.Windows.Forms.Label();
			this.mLabelNumOfNics = new System.Windows.Forms.Label();
			this.mLabelState = new System.Windows.Forms.Label();
			this.slidePanelCommands = new pellaZa.Common.Controls.SlidePanel();
			this.mCommandList = new EvteTo.CustomControls.CommandList();
			this.slidePanelResources.SuspendLayout();
			this.slidePanelGeneral.SuspendLayout();
			this.mGeneralSettingsPanel.SuspendLayout();
			this.slidePanelCommands.SuspendLayout();
			this.SuspendLayout();
			// 
			// slidePanelResources
			// 
			this.slidePanelResources.BackColor = System.Drawing.Color.White;
			this.slidePanelResources.Controls.Add(this.mNetworkListView);
			this.slidePanelResources.Controls.Add(this.mDatastoreListView);
			this.slidePanelResources.Controls.Add(this.mLabelCpuUtilization);
			this.slidePanelResources.Controls.Add(this.mLabelMemUtilization);
			this.slidePanelResources.Controls.Add(this.mLabelResourcesMemory);
			this.slidePanelResources.Controls.Add(this.mLabelResourcesCpu);
			this.slidePanelResources.Controls.Add(this.staticCapacityResourcesMemory);
			this.slidePanelResources.Controls.Add(this.staticCapacityResourcesCPU);
			this.slidePanelResources.Controls.Add(this.staticMemHeader);
			this.slidePanelResources.Controls.Add(this.staticCpuHeader);
			this.slidePanelResources.Controls.Add(this.mMemMeter);
			this.slidePanelResources.Controls.Add(this.mCpuMeter);
			resources.ApplyResources(this.slidePanelResources, "slidePanelResources");
			this.slidePanelResources.HeaderLink = null;
			this.slidePanelResources.HeaderText = "Resources";
			this.slidePanelResources.Name = "slidePanelResources";
			this.slidePanelResources.SlideDownOnCollapse = false;
			// 
			// mNetworkListView
			// 
			this.mNetworkListView.Active = false;
			this.mNetworkListView.AutoArrangeButtons = true;
			this.mNetworkListView.BackColor = System.Drawing.SystemColors.Control;
			this.mNetworkListView.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.mNetworkListView.BottomSeparator = false;
			this.mNetworkListView.ButtonsStartPosition = new System.Drawing.Point(4, 6);
			this.mNetworkListView.ButtonTextOptions = EvteTo.CustomControls.ButtonTextOptions.Default;
			this.mNetworkListView.CanHideToolbar = true;
			this.mNetworkListView.CanShowButtonsTextOptions = true;
			this.mNetworkListView.ControlIndex = 0;
			this.mNetworkListView.DockPaddingExtend = 6;
			this.mNetworkListView.GapBetweenButtons = 4;
			this.mNetworkListView.HasBorder = false;
			this.mNetworkListView.InsertControl = false;
			this.mNetworkListView.LeftSeparator = false;
			resources.ApplyResources(this.mNetworkListView, "mNetworkListView");
			this.mNetworkListView.Name = "mNetworkListView";
			this.mNetworkListView.RightSeparator = false;
			this.mNetworkListView.Serializable = false;
			this.mNetworkListView.SlidingBtnText = "";
			this.mNetworkListView.StyleEx = 0L;
			this.mNetworkListView.TabStyleButtons = false;
			this.mNetworkListView.ToolbarProp = "";
			this.mNetworkListView.TopSeparator = false;
			this.mNetworkListView.ViewID = EvteTo.CustomControls.ViewID.Max;
			this.mNetworkListView.ViewType = EvteTo.CustomControls.ViewType.Details;
			// 
			// mDatastoreListView
			// 
			this.mDatastoreListView.Active = false;
			this.mDatastoreListView.AutoArrangeButtons = true;
			resources.ApplyResources(this.mDatastoreListView, "mDatastoreListView");
			this.mDatastoreListView.BackColor = System.Drawing.Color.White;
			this.mDatastoreListView.BorderColor = System.Drawing.SystemColors.ControlDark;
			this.mDatastoreListView.BottomSeparator = false;
			this.mDatastoreListView.ButtonsStartPosition = new System.Drawing.Point(4, 6);
			this.mDatastoreListView.ButtonTextOptions = EvteTo.CustomControls.ButtonTextOptions.Default;
			this.mDatastoreListView.CanHideToolbar = true;
			this.mDatastoreListView.CanShowButtonsTextOptions = true;
			this.mDatastoreListView.ControlIndex = 0;
			this.mDatastoreListView.DataNode = null;
			this.mDatastoreListView.DockPaddingExtend = 6;
			this.mDatastoreListView.GapBetweenButtons = 4;
			this.mDatastoreListView.HasBorder = false;
			this.mDatastoreListView.InsertControl = false;
			this.mDatastoreListView.LeftSeparator = false;
			this.mDatastoreListView.Name = "mDatastoreListView";
			this.mDatastoreListView.RightSeparator = false;
			this.mDatastoreListView.Serializable = false;
			this.mDatastoreListView.SlidingBtnText = "";
			this.mDatastoreListView.StyleEx = 0L;
			this.mDatastoreListView.TabStyleButtons = false;
			this.mDatastoreListView.ToolbarProp = "";
			this.mDatastoreListView.TopSeparator = false;
			this.mDatastoreListView.ViewID = EvteTo.CustomControls.ViewID.Max;
			this.mDatastoreListView.ViewType = EvteTo.CustomControls.ViewType.Details;
			// 
			// mLabelCpuUtilization
			// 
			resources.ApplyResources(this.mLabelCpuUtilization, "mLabelCpuUtilization");
			this.mLabelCpuUtilization.Name = "mLabelCpuUtilization";
			// 
			// mLabelMemUtilization
			// 
			resources.ApplyResources(this.mLabelMemUtilization, "mLabelMemUtilization");
			this.mLabelMemUtilization.Name = "mLabelMemUtilization";
			// 
			// mLabelResourcesMemory
			// 
			resources.ApplyResources(this.mLabelResourcesMemory, "mLabelResourcesMemory");
			this.mLabelResourcesMemory.Name = "mLabelResourcesMemory";
			// 
			// mLabelResourcesCpu
			// 
			resources.ApplyResources(this.mLabelResourcesCpu, "mLabelResourcesCpu");
			this.mLabelResourcesCpu.Name = "mLabelResourcesCpu";
			// 
			// staticCapacityResourcesMemory
			// 
			resources.ApplyResources(this.staticCapacityResourcesMemory, "staticCapacityResourcesMemory");
			this.staticCapacityResourcesMemory.Name = "staticCapacityResourcesMemory";
			// 
			// staticCapacityResourcesCPU
			// 
			resources.ApplyResources(this.staticCapacityResourcesCPU, "staticCapacityResourcesCPU");
			this.staticCapacityResourcesCPU.Name = "staticCapacityResourcesCPU";
			// 
			// staticMemHeader
			// 
			resources.ApplyResources(this.staticMemHeader, "staticMemHeader");
			this.staticMemHeader.Name = "staticMemHeader";
			// 
			// staticCpuHeader
			// 
			resources.ApplyResources(this.staticCpuHeader, "staticCpuHeader");
			this.staticCpuHeader.Name = "staticCpuHeader";
			// 
			// mMemMeter
			// 
			this.mMemMeter.AccessibleRole = System.Windows.Forms.AccessibleRole.Chart;
			this.mMemMeter.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(99)))), ((int)(((byte)(152)))));
			this.mMemMeter.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(99)))), ((int)(((byte)(152)))));
			this.mMemMeter.Color3 = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(99)))), ((int)(((byte)(152)))));
			resources.ApplyResources(this.mMemMeter, "mMemMeter");
			this.mMemMeter.Maximum = ((long)(100));
			this.mMemMeter.MeterBackgroundImage = ((System.Drawing.Bitmap)(resources.GetObject("mMemMeter.MeterBackgroundImage")));
			this.mMemMeter.MeterForegroundImage = ((System.Drawing.Bitmap)(resources.GetObject("mMemMeter.MeterForegroundImage")));
			this.mMemMeter.Minimum = ((long)(0));
			this.mMemMeter.Name = "mMemMeter";
			this.mMemMeter.Segments = 10;
			this.mMemMeter.Threshold1 = 7;
			this.mMemMeter.Threshold2 = 9;
			this.mMemMeter.Value = ((long)(0));
			// 
			// mCpuMeter
			// 
			this.mCpuMeter.AccessibleRole = System.Windows.Forms.AccessibleRole.Chart;
			this.mCpuMeter.Color1 = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(99)))), ((int)(((byte)(152)))));
			this.mCpuMeter.Color2 = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(99)))), ((int)(((byte)(152)))));
			this.mCpuMeter.Color3 = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(99)))), ((int)(((byte)(152)))));
			resources.ApplyResources(this.mCpuMeter, "mCpuMeter");
			this.mCpuMeter.Maximum = ((long)(100));
			this.mCpuMeter.MeterBackgroundImage = ((System.Drawing.Bitmap)(resources.GetObject("mCpuMeter.MeterBackgroundImage")));
			this.mCpuMeter.MeterForegroundImage = ((System.Drawing.Bitmap)(resources.GetObject("mCpuMeter.MeterForegroundImage")));
			this.mCpuMeter.Minimum = ((long)(0));
			this.mCpuMeter.Name = "mCpuMeter";
			this.mCpuMeter.Segments = 10;
			this.mCpuMeter.Threshold1 = 7;
			this.mCpuMeter.Threshold2 = 9;
			this.mCpuMeter.Value = ((long)(0));
			// 
			// slidePanelGeneral
			// 
			this.slidePanelGeneral.BackColor = System.Drawing.Color.White;
			this.slidePanelGeneral.Controls.Add(this.mGeneralSettingsPanel);
			this.slidePanelGeneral.HeaderLink = null;
			this.slidePanelGeneral.HeaderText = "General";
			resources.ApplyResources(this.slidePanelGeneral, "slidePanelGeneral");
			this.slidePanelGeneral.Name = "slidePanelGeneral";
			this.slidePanelGeneral.SlideDownOnCollapse = false;
			// 
			// mGeneralSettingsPanel
			// 
			resources.ApplyResources(this.mGeneralSettingsPanel, "mGeneralSettingsPanel");
			this.mGeneralSettingsPanel.Controls.Add(this.staticState, 0, 9);
			this.mGeneralSettingsPanel.Controls.Add(this.staticCorePerSocket, 0, 5);
			this.mGeneralSettingsPanel.Controls.Add(this.staticNumOfNics, 0, 8);
			this.mGeneralSettingsPanel.Controls.Add(this.staticLogicalProcessors, 0, 6);
			this.mGeneralSettingsPanel.Controls.Add(this.staticVirtualMachine, 0, 7);
			this.mGeneralSettingsPanel.Controls.Add(this.staticProcessorSockets, 0, 4);
			this.mGeneralSettingsPanel.Controls.Add(this.staticProcessorType, 0, 3);
			this.mGeneralSettingsPanel.Controls.Add(this.staticCpuCores, 0, 2);
			this.mGeneralSettingsPanel.Controls.Add(this.staticManufacturer, 0, 0);
			this.mGeneralSettingsPanel.Controls.Add(this.staticModel, 0, 1);
			this.mGeneralSettingsPanel.Controls.Add(this.mLabelManufacturer, 1, 0);
			this.mGeneralSettingsPanel.Controls.Add(this.mLabelModel, 1, 1);
			this.mGeneralSettingsPanel.Controls.Add(this.mLabelCPUCores, 1, 2);
			this.mGeneralSettingsPanel.Controls.Add(this.mLabelProcessorType, 1, 3);
			this.mGeneralSettingsPanel.Controls.Add(this.mLabelProcessorSockets, 1, 4);
			this.mGeneralSettingsPanel.Controls.Add(this.mLabelCoresPerSocket, 1, 5);
			this.mGeneralSettingsPanel.Controls.Add(this.mLabelLogicalProcessor, 1, 6);
			this.mGeneralSettingsPanel.Controls.Add(this.mLabelVirtualMachine, 1, 7);
			this.mGeneralSettingsPanel.Controls.Add(this.mLabelNumOfNics, 1, 8);
			this.mGeneralSettingsPanel.Controls.Add(this.mLabelState, 1, 9);
			this.mGeneralSettingsPanel.Name = "mGeneralSettingsPanel";
			// 
			// staticState
			// 
			resources.ApplyResources(this.staticState, "staticState");
			this.staticState.Name = "staticState";
			// 
			// staticCorePerSocket
			// 
			resources.ApplyResources(this.staticCorePerSocket, "staticCorePerSocket");
			this.staticCorePerSocket.Name = "staticCorePerSocket";
			// 
			// staticNumOfNics
			// 
			resources.ApplyResources(this.staticNumOfNics, "staticNumOfNics");
			this.staticNumOfNics.Name = "staticNumOfNics";
			// 
			// staticLogicalProcessors
			// 
			resources.ApplyResources(this.staticLogicalProcessors, "staticLogicalProcessors");
			this.staticLogicalProcessors.Name = "staticLogicalProcessors";
			// 
			// staticVirtualMachine
			// 
			resources.ApplyResources(this.staticVirtualMachine, "staticVirtualMachine");
			this.staticVirtualMachine.Name = "staticVirtualMachine";
			// 
			// staticProcessorSockets
			// 
			resources.ApplyResources(this.staticProcessorSockets, "staticProcessorSockets");
			this.staticProcessorSockets.Name = "staticProcessorSockets";
			// 
			// staticProcessorType
			// 
			resources.ApplyResources(this.staticProcessorType, "staticProcessorType");
			this.staticProcessorType.Name = "staticProcessorType";
			// 
			// staticCpuCores
			// 
			resources.ApplyResources(this.staticCpuCores, "staticCpuCores");
			this.staticCpuCores.Name = "staticCpuCores";
			// 
			// staticManufacturer
			// 
			resources.ApplyResources(this.staticManufacturer, "staticManufacturer");
			this.staticManufacturer.Name = "staticManufacturer";
			// 
			// staticModel
			// 
			resources.ApplyResources(this.staticModel, "staticModel");
			this.staticModel.Name = "staticModel";
			// 
			// mLabelManufacturer
			// 
			resources.ApplyResources(this.mLabelManufacturer, "mLabelManufacturer");
			this.mLabelManufacturer.Name = "mLabelManufacturer";
			// 
			// mLabelModel
			// 
			resources.ApplyResources(this.mLabelModel, "mLabelModel");
			this.mLabelModel.Name = "mLabelModel";
			// 
			// mLabelCPUCores
			// 
			resources.ApplyResources(this.mLabelCPUCores, "mLabelCPUCores");
			this.mLabelCPUCores.Name = "mLabelCPUCores";
			// 
			// mLabelProcessorType
			// 
			resources.ApplyResources(this.mLabelProcessorType, "mLabelProcessorType");
			this.mLabelProcessorType.Name = "mLabelProcessorType";
			// 
			// mLabelProcessorSockets
			// 
			resources.ApplyResources(this.mLabelProcessorSockets, "mLabelProcessorSockets");
			this.mLabelProcessorSockets.Name = "mLabelProcessorSockets";
			// 
			// mLabelCoresPerSocket
			// 
			resources.ApplyResources(this.mLabelCoresPerSocket, "mLabelCoresPerSocket");
			this.mLabelCoresPerSocket.Name = "mLabelCoresPerSocket";
			// 
			// mLabelLogicalProcessor
			// 
			resources.ApplyResources(this.mLabelLogicalProcessor, "mLabelLogicalProcessor");
			this.mLabelLogicalProcessor.Name = "mLabelLogicalProcessor";
			// 
			// mLabelVirtualMachine
			// 
			resources.ApplyResources(this.mLabelVirtualMachine, "mLabelVirtualMachine");
			this.mLabelVirtualMachine.Name = "mLabelVirtualMachine";
			// 
			// mLabelNumOfNics
			// 
			resources.ApplyResources(this.mLabelNumOfNics, "mLabelNumOfNics");
			this.mLabelNumOfNics.Name = "mLabelNumOfNics";
			// 
			// mLabelState
			// 
			resources.ApplyResources(this.mLabelState, "mLabelState");
			this.mLabelState.Name = "mLabelState";
			// 
			// slidePanelCommands
			// 
			this.slidePanelCommands.BackColor = System.Drawing.Color.White;
			this.slidePanelCommands.Controls.Add(this.mCommandList);
			this.slidePanelCommands.HeaderLink = null;
			this.slidePanelCommands.HeaderText = "Commands";
			resources.ApplyResources(this.slidePanelCommands, "slidePanelCommands");
			this.slidePanelCommands.Name = "slidePanelCommands";
			this.slidePanelCommands.SlideDownOnCollapse = false;
			// 
			// mCommandList
			// 
			resources.ApplyResources(this.mCommandList, "mCommandList");
			this.mCommandList.BackColor = System.Drawing.Color.White;
			this.mCommandList.ImageList = null;
			this.mCommandList.Name = "mCommandList";
			// 
			// $this
			// 
			resources.ApplyResources(this, "$this");
			this.BackColor = System.Drawing.Color.White;
			this.Controls.Add(this.slidePanelResources);
			this.Controls.Add(this.slidePanelCommands);
			this.Controls.Add(this.slidePanelGeneral);
			this.Name = "HostSummary";
			this.slidePanelResources.ResumeLayout(false);
			this.slidePanelResources.PerformLayout();
			this.slidePanelGeneral.ResumeLayout(false);
			this.mGeneralSettingsPanel.ResumeLayout(false);
			this.mGeneralSettingsPanel.PerformLayout();
			this.slidePanelCommands.ResumeLayout(false);
			this.slidePanelCommands.PerformLayout();
			this.ResumeLayout(false);

		}
   }
}
