/*
 * Shows a host's Ethernet virtual switches as stacked header-and-switch controls and keeps them
 * current. Setting SelectedHostNode tears down the previous host's listeners. It then builds
 * per-network and per-VM tables from the new host's child VM nodes. A per-host property poller
 * delivers the host's network info. Property listeners on the host and on each VM feed adds,
 * removals, renames, power changes and network moves into the shared tables under mLock. Each
 * relevant change queues RefreshData on the UI thread, which rebuilds every switch control from
 * the latest network info; the poller and the VM listeners run only while the view is visible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using pellaZa.Common.Controls;
using torveTia;
using VirtualInfrastructure.Utils;
using Vim=VmomiSupport.MetaTypes.Vmomi;
using Xhm=VmomiSupport.MetaTypes.Dorsalix;
using EvteTo.CustomControls;

namespace pellaZa.HostConfig.EthernetVSwitches
{
    /// <summary>
    /// Contains all logic for refresing Ethernet Vswitches UI. 
    /// Holds info for all Virtual Machines needed for their visualizing.
    /// </summary>
    public partial class EthernetVSwitches : ViewEx
    {
        /// <summary>
        /// Passed as the first argument to each new PropertyPoller_PCImpl, so 10000 means the
        /// network info is polled roughly every ten seconds.
        /// </summary>
        private const int POLL_INTERVAL = 10000; // ms
        
        private Vmomi.Host.NetworkSystem mNetworkSystem;
        private Vmomi.Host.NetworkInfo mNetworkInfo;
        /// <summary>
        /// Maps a network name to the VMs attached to it; a VM on networks "X" and "Y" appears in
        /// both entries. Handed to every VSwitchControl built by RefreshVswitch.
        /// </summary>
        private Dictionary<string, NameVMsPair> mVMsByNetwork = new Dictionary<string, NameVMsPair>();
        /// <summary>
        /// Cached name and power state per VM, compared against the node's current values to decide
        /// whether a redraw is needed.
        /// </summary>
        private Dictionary<Dorsalix.VirtualMachine, VirtualMachineInfo> mVirtualMachinesInfo
            = new Dictionary<Dorsalix.VirtualMachine, VirtualMachineInfo>();
        /// <summary>
        /// The VM nodes currently tracked; listener registration and removal iterate this list, so
        /// it must still be filled when UnregisterDataListeners runs.
        /// </summary>
        private List<VirtualMachineNode> mVMs = new List<VirtualMachineNode>();
        /// <summary>
        /// Parallel to mSwitchHeaders: index i in both lists belongs to the same virtual switch,
        /// and LayoutSwitches relies on that pairing.
        /// </summary>
        private ArrayList mSwitches = new ArrayList();
        private ArrayList mSwitchHeaders = new ArrayList();
        /// <summary>
        /// True while the poller is enabled and VM listeners are subscribed; it guards against
        /// subscribing or unsubscribing twice.
        /// </summary>
        private bool mListeningData = false;
        private HostSystemNode mSelectedHostNode;
        private PropertyPoller_PCImpl mPoller;
        /// <summary>
        /// Guards the VM tables between listener callbacks and ClearVmNetworkInfo.
        /// </summary>
        private object mLock = new object();
        /// <summary>
        /// One poller per host, kept after the host is deselected so reselecting it reuses the
        /// poller instead of creating another; entries leave only through OnHostNodeRemoved.
        /// </summary>
        private Dictionary<HostSystemNode, PropertyPoller_PCImpl> mPollers
            = new Dictionary<HostSystemNode, PropertyPoller_PCImpl>();

        public EthernetVSwitches()
        {
            InitializeComponent();
        }

        #region Inited by ViewManager

        public HostSystemNode SelectedHostNode
        {
            get { return mSelectedHostNode; }
            // Reselecting the same host, or passing a node without a managed object, changes
            // nothing. The old host is released before the field is overwritten, because the
            // release reads mSelectedHostNode.
            set
            {
                if (mSelectedHostNode == value ||
                        value == null || value.ManagedObject == null)
                    return;
                ReleaseHostNodeData();
                mSelectedHostNode = value;
                SetupNewHostNodeData();
            }
        }

        #endregion

        #region Listening stuff

        /// <summary>
        /// The order matters: listeners are removed while mVMs still lists the nodes, and only then
        /// are the tables cleared. The poller is disabled, not destroyed, and stays in mPollers.
        /// </summary>
        private void ReleaseHostNodeData()
        {
            if (mSelectedHostNode != null)
            {
                mSelectedHostNode.UnsubscribePropertyListener(Xhm.HostSystem.PropertyPath.Vm,
                                                              OnVMDataUpdate);
                UnregisterDataListeners();
                ClearVmNetworkInfo();
            }
        }

        private void SetupNewHostNodeData()
        {
            // Full Discovery is goal of following approach
            mNetworkSystem = mSelectedHostNode.NetworkSystem;
            // InitializeNetworkInfoPoller may set mListeningData to true when visible, which would
            // make RegisterDataListeners skip the VM subscriptions. The flag is therefore reset
            // first, so the VMs added by InitializeVmNetworkInfo get their listeners.
            InitializeNetworkInfoPoller();
            InitializeVmNetworkInfo();
            if (Visible)
            {
                mListeningData = false;
                RegisterDataListeners();
            }

            // Rediscover host Vms to be able to catch Vm migration event
            mSelectedHostNode.SubscribePropertyListener(Xhm.HostSystem.PropertyPath.Vm, OnVMDataUpdate);
        }

        private void ClearVmNetworkInfo()
        { 
            lock (mLock)
            {
                mVMs.Clear();
                mVMsByNetwork.Clear(); 
                mVirtualMachinesInfo.Clear();
                mNetworkInfo = null;
            }
        }

        /// <summary>
        /// Runs after ClearVmNetworkInfo, so the dictionary adds in AddVmNetworkInfo start from
        /// empty tables.
        /// </summary>
        private void InitializeVmNetworkInfo()
        {
            foreach (VirtualMachineNode vmNode in mSelectedHostNode.ChildNodes)
            {
                AddVmNetworkInfo(vmNode);
            }
        }

        /// <summary>
        /// Registers the node, caches its name and power state, and appends it to the entry of each
        /// network in its summary, creating an entry on first sight. For example, a VM on "X" and
        /// "Y" yields X:[vm] and Y:[vm]. Dictionary.Add throws if the managed object is already
        /// cached, which is why OnVirtualMachineAdded checks mVMs first.
        /// </summary>
        private void AddVmNetworkInfo(VirtualMachineNode vmNode)
        {
            mVMs.Add(vmNode);

            VirtualMachineInfo vmInfo = new VirtualMachineInfo();
            vmInfo.Name = vmNode.Name;
            vmInfo.PowerState = vmNode.PowerState;
            mVirtualMachinesInfo.Add(vmNode.ManagedObject, vmInfo);

            Vmomi.Network.SummaryArray networkSummary = vmNode.Network;
            if (networkSummary != null)
            {
                NameVMsPair pair;
                foreach (Vmomi.Network.Summary summary in networkSummary)
                {
                    if (mVMsByNetwork.TryGetValue(summary.Name, out pair))
                    {
                        pair.VMs.Append(vmNode.ManagedObject);
                    }
                    else
                    {
                        pair = new NameVMsPair();
                        pair.VMs = new Dorsalix.VirtualMachineArray();
                        pair.Name = summary.Name;
                        pair.VMs.Append(vmNode.ManagedObject);
                        mVMsByNetwork.Add(summary.Name, pair);
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors AddVmNetworkInfo. A network entry is dropped once its VM list becomes empty, so
        /// if the removed VM was the only one on "X", the "X" key disappears.
        /// </summary>
        private void RemoveVmNetworkInfo(VirtualMachineNode vmNode)
        {
            if (!mVMs.Contains(vmNode)) return;

            mVMs.Remove(vmNode);
            mVirtualMachinesInfo.Remove(vmNode.ManagedObject);

            Vmomi.Network.SummaryArray networkSummary = vmNode.Network;
            if (networkSummary != null)
            {
                NameVMsPair pair;
                foreach (Vmomi.Network.Summary summary in networkSummary)
                {
                    if (mVMsByNetwork.TryGetValue(summary.Name, out pair))
                    {
                        if (pair.VMs.Contains(vmNode.ManagedObject))
                            pair.VMs.Remove(vmNode.ManagedObject);

                        if (pair.VMs.Count == 0)
                            mVMsByNetwork.Remove(summary.Name);
                    }
                }
            }
        }

        private void UnregisterDataListeners()
        {
            if (mListeningData)
            {
                if (mPoller != null)
                    mPoller.Enabled = false;
                foreach (VirtualMachineNode vmNode in mVMs)
                {
                    vmNode.UnsubscribePropertyListener(Xhm.VirtualMachine.PropertyPath.NetworkSummary, OnVMDataUpdate);
                    vmNode.UnsubscribePropertyListener(Xhm.VirtualMachine.PropertyPath.Config.Name, OnVMDataUpdate);
                    vmNode.UnsubscribePropertyListener(Xhm.VirtualMachine.PropertyPath.Runtime.PowerState, OnVMDataUpdate);
                }
                mListeningData = false;
            }
        }

        /// <summary>
        /// The immediate RetrieveData fills the view without waiting a full poll interval. The same
        /// three VM properties are subscribed here as in OnVirtualMachineAdded and unsubscribed in
        /// UnregisterDataListeners.
        /// </summary>
        private void RegisterDataListeners()
        {
            if (mListeningData == false)
            {
                if (mPoller != null)
                {
                    mPoller.Enabled = true;
                    mPoller.RetrieveData();
                }

                foreach (VirtualMachineNode vmNode in mVMs)
                {
                    vmNode.SubscribePropertyListener(Xhm.VirtualMachine.PropertyPath.NetworkSummary, OnVMDataUpdate);
                    vmNode.SubscribePropertyListener(Xhm.VirtualMachine.PropertyPath.Config.Name, OnVMDataUpdate);
                    vmNode.SubscribePropertyListener(Xhm.VirtualMachine.PropertyPath.Runtime.PowerState, OnVMDataUpdate);
                    vmNode.RefreshData();
                }
                mListeningData = true;
            }
        }
        
        /// <summary>
        /// Handles both the host's Vm property and each VM's properties. Updates for nodes whose
        /// parent is not the selected host are ignored. Enter and leave add or remove the VM and
        /// request a redraw. Modify dispatches by changed property name, and those handlers queue
        /// their own redraw.
        /// </summary>
        private void OnVMDataUpdate(XhmObjectUpdateArray updates)
        {
            lock (mLock)
            {
                bool needRefresh = false;
                foreach (XhmObjectUpdate update in updates)
                {
                    if (update.Node.ParentNode == mSelectedHostNode)
                    {
                        switch (update.Kind_)
                        {
                            case Vmomi.Core.PropertyCollector.ObjectUpdate.Kind.enter:
                                OnVirtualMachineAdded(update.Node as VirtualMachineNode);
                                needRefresh = true;
                                break;
                            case Vmomi.Core.PropertyCollector.ObjectUpdate.Kind.leave:
                                OnVirtualMachineRemoved(update.Node as VirtualMachineNode);
                                needRefresh = true;
                                break;
                            case Vmomi.Core.PropertyCollector.ObjectUpdate.Kind.modify:
                                foreach (Vmomi.Core.PropertyCollector.Change change in update.ChangeSet)
                                {
                                    if (change.Name == Xhm.VirtualMachine.PropertyPath.Config.Name ||
                                            change.Name == Xhm.VirtualMachine.PropertyPath.Runtime.PowerState)
                                    {
                                        OnVmNameAndPowerStateUpdated(update.Node as VirtualMachineNode);
                                    }
                                    else if (change.Name == Xhm.VirtualMachine.PropertyPath.NetworkSummary)
                                    {
                                        OnVmNetworkDataUpdated(update.Node as VirtualMachineNode, change.Val as Vmomi.Network.SummaryArray);
                                    }
                                }
                                break;
                        }
                        // Checked after each update, so several enter or leave updates in one
                        // batch can queue several redraws.
                        if (needRefresh && Visible)
                        {
                            BeginInvoke(new MethodInvoker(() =>
                                                              {
                                                                  RefreshData();
                                                              }));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Also reached for a VM that has moved to another host, whose network listener is dropped
        /// here. The view itself is not resynced here; that happens through leave and enter
        /// updates.
        /// </summary>
        private void OnVmNetworkDataUpdated(VirtualMachineNode vmNode, Vmomi.Network.SummaryArray networkSummary)
        {
            if (vmNode.ParentNode != SelectedHostNode)
            {
                // Unsubscribe from listening This virtual machine changes
                vmNode.UnsubscribePropertyListener(Xhm.VirtualMachine.PropertyPath.NetworkSummary,
                                                   OnVMDataUpdate);
            }

            bool needRefresh = false;
            // First step for this VM:
            // remove it from all networks it was refused from
            foreach (NameVMsPair pair in mVMsByNetwork.Values)
            {
                // Step one drops the VM from each network missing from its new summary. For
                // example, with old networks X and Y and new networks Y and Z, the VM leaves X
                // here. The second loop then keeps Y and creates Z.
                if (pair.VMs.Contains(vmNode.ManagedObject) && !IsNetworkContainsVM(pair.Name, networkSummary))
                {
                    pair.VMs.Remove(vmNode.ManagedObject);
                    needRefresh = true;
                }
            }
            // After first step was done
            // we can distincty determine SimiliarNetworkNames for this VM 
            foreach (Vmomi.Network.Summary summary in networkSummary)
            {
                NameVMsPair pair;
                if (mVMsByNetwork.TryGetValue(summary.Name, out pair))
                {
                    if (!pair.VMs.Contains(vmNode.ManagedObject))
                    {
                        pair.VMs.Append(vmNode.ManagedObject);
                        needRefresh = true;
                    }
                }
                else
                {
                    pair = new NameVMsPair();
                    pair.VMs = new Dorsalix.VirtualMachineArray();
                    pair.Name = summary.Name;
                    pair.VMs.Append(vmNode.ManagedObject);
                    mVMsByNetwork.Add(summary.Name, pair);
                    needRefresh = true;
                }
            }

            if (needRefresh && Visible)
            {
                // The redraw is queued on the UI thread, so this callback does not wait on it
                // while holding mLock.
                BeginInvoke(new MethodInvoker(() =>
                                             {
                                                 RefreshData();
                                             }));
            }
        }

        /// <summary>
        /// Linear scan using String.Compare, which is case-sensitive, so "vm network" does not
        /// match "VM Network".
        /// </summary>
        private bool IsNetworkContainsVM(string networkName, Vmomi.Network.SummaryArray networkSummary)
        {
            foreach (Vmomi.Network.Summary summary in networkSummary)
            {
                if (String.Compare(summary.Name, networkName) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// VMs missing from the cache are ignored. A redraw is queued only when the cached name or
        /// power state actually differs.
        /// </summary>
        private void OnVmNameAndPowerStateUpdated(VirtualMachineNode vmNode)
        {
            bool needRefresh = false;
            VirtualMachineInfo vmInfo;
            if (mVirtualMachinesInfo.TryGetValue(vmNode.ManagedObject, out vmInfo))
            {
                if (vmInfo.PowerState != vmNode.PowerState)
                {
                    vmInfo.PowerState = vmNode.PowerState;
                    needRefresh = true;
                }
                if (vmInfo.Name != vmNode.Name)
                {
                    vmInfo.Name = vmNode.Name;
                    needRefresh = true;
                }
            }
            if (needRefresh && Visible)
            {
                BeginInvoke(new MethodInvoker(() =>
                                                  {
                                                      RefreshData();
                                                  }));
            }
        }

        /// <summary>
        /// When not listening, subscriptions are deferred: RegisterDataListeners walks mVMs later
        /// and picks this node up.
        /// </summary>
        private void OnVirtualMachineAdded(VirtualMachineNode vmNode)
        {
            if (mVMs.Contains(vmNode)) return;
            AddVmNetworkInfo(vmNode);
            if (mListeningData)
            {
                vmNode.SubscribePropertyListener(Xhm.VirtualMachine.PropertyPath.NetworkSummary, OnVMDataUpdate);
                vmNode.SubscribePropertyListener(Xhm.VirtualMachine.PropertyPath.Config.Name, OnVMDataUpdate);
                vmNode.SubscribePropertyListener(Xhm.VirtualMachine.PropertyPath.Runtime.PowerState, OnVMDataUpdate);
            }
        }

        /// <summary>
        /// RemoveVmNetworkInfo reads the node's current network summary to find which entries to
        /// prune.
        /// </summary>
        private void OnVirtualMachineRemoved(VirtualMachineNode vmNode)
        {
            RemoveVmNetworkInfo(vmNode);
            if (mListeningData)
            {
                vmNode.UnsubscribePropertyListener(Xhm.VirtualMachine.PropertyPath.NetworkSummary, OnVMDataUpdate);
                vmNode.UnsubscribePropertyListener(Xhm.VirtualMachine.PropertyPath.Config.Name, OnVMDataUpdate);
                vmNode.UnsubscribePropertyListener(Xhm.VirtualMachine.PropertyPath.Runtime.PowerState, OnVMDataUpdate);
            }
        }

        /// <summary>
        /// Three cases. A cached poller is re-enabled and queried at once. A new poller is created
        /// and cached when the host has a network system. Otherwise mPoller is null, nothing here
        /// sets mNetworkInfo, and RefreshData returns without drawing.
        /// </summary>
        private void InitializeNetworkInfoPoller()
        {
            if (mPollers.ContainsKey(mSelectedHostNode))
            {
                mPoller = mPollers[mSelectedHostNode];
                if (Visible)
                {
                    mPoller.Enabled = true;
                    mPoller.RetrieveData();
                    mListeningData = true;
                }
            }
            else if (mNetworkSystem != null)
            {
                mPoller =
                        new PropertyPoller_PCImpl(
                            POLL_INTERVAL, CreateFilterSpec(), OnUpdate,
                            mSelectedHostNode.Owner.Service, true);
                if (Visible)
                {
                    mPoller.Enabled = true;
                    mListeningData = true;
                }
                mPollers.Add(mSelectedHostNode, mPoller);
                // Subscribe to expell this poller from list of collected ones
                mSelectedHostNode.NodeRemovalListeners += OnHostNodeRemoved;
            }
            else
            {
                mPoller = null;
            }
        }

        /// <summary>
        /// Selects only the network system object itself (Skip is false, so the object is included)
        /// and asks for just its NetworkInfo property.
        /// </summary>
        private Vmomi.Core.PropertyCollector.FilterSpec CreateFilterSpec()
        {
            Vmomi.Core.PropertyCollector.FilterSpec filterSpec =
                    Vmomi.Core.PropertyCollector.FilterSpec.NewInstance();
            Vmomi.Core.PropertyCollector.ObjectSpec spec =
                    Vmomi.Core.PropertyCollector.ObjectSpec.NewInstance();
            spec.Obj = mNetworkSystem;
            spec.Skip = false;
            filterSpec.ObjectSet.Append(spec);

            filterSpec.PropSet = PropertyCollectorOps.ToPropSpecs(new VirtualInfrastructure.PropertyPath[] {
                        Vim.Host.NetworkSystem.PropertyPath.NetworkInfo });
            return filterSpec;
        }

        /// <summary>
        /// Poller callback. It keeps the latest NetworkInfo value and, once one is known, queues
        /// RefreshData on the UI thread through BeginInvoke.
        /// </summary>
        private void OnUpdate(Vmomi.Core.PropertyCollector.ObjectContentArray oArr)
        {
            foreach (Vmomi.Core.PropertyCollector.ObjectContent oc in oArr)
            {
                Vmomi.DynamicPropertyArray propSet = oc.PropSet;
                foreach (Vmomi.DynamicProperty pr in propSet)
                {
                    if (pr.Name == Vim.Host.NetworkSystem.PropertyPath.NetworkInfo)
                    {
                        mNetworkInfo = pr.Val as Vmomi.Host.NetworkInfo;
                    }
                }

                if (mNetworkInfo != null)
                {
                    BeginInvoke(new MethodInvoker(() =>
                                                      {
                                                          RefreshData();
                                                      }));
                }
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Rebuilds every switch control from scratch on each refresh. The panel is hidden while
        /// its controls are cleared and recreated, and it is shown again even if building or layout
        /// throws.
        /// </summary>
        private void RefreshData()
        {
            if (mNetworkInfo == null) return;

            mSwitches.Clear();
            mSwitchHeaders.Clear();

            mBottomPanel.Visible = false;
            Util.ClearControlsCollection(mBottomPanel);
            try
            {
                foreach (Vmomi.Host.VirtualSwitch vSwitch in mNetworkInfo.Vswitch)
                {
                    RefreshVswitch(vSwitch);
                }
                LayoutSwitches();
            }
            catch
            {
                // it's ok
            }
            mBottomPanel.Visible = true;
        }

        /// <summary>
        /// Adds one VSwitchControl and one dotted-line header per switch, at the same index in
        /// mSwitches and mSwitchHeaders. SizeChanged triggers a new layout whenever a switch
        /// control resizes.
        /// </summary>
        private void RefreshVswitch(Vmomi.Host.VirtualSwitch vSwitch)
        {
            VSwitchControl vSwitchControl =
                    new VSwitchControl(mNetworkInfo, vSwitch, mNetworkSystem,
                            mVMsByNetwork, mVirtualMachinesInfo, mSelectedHostNode, null);
            vSwitchControl.SizeChanged += vSwitch_SizeChanged;
            mSwitches.Add(vSwitchControl);

            HeaderLabel vSwitchLabel = new HeaderLabel();
            vSwitchLabel.Caption = PluginResource.EthernetVSwitches_VSwitch + vSwitch.Name;
            vSwitchLabel.BorderStyle_ = HeaderLabel.Style.DottedLine;
            mSwitchHeaders.Add(vSwitchLabel);

            mBottomPanel.Controls.Add(vSwitchControl);
            mBottomPanel.Controls.Add(vSwitchLabel);
        }

        /// <summary>
        /// curSwitchX is used as the vertical coordinate and curSwitchY as the horizontal one. Each
        /// header sits at curSwitchX with its switch 20 pixels below. The next pair starts at
        /// height plus 36 further down: a 100-pixel switch moves the next header from 16 to 152.
        /// Past 32000 the stack restarts at 16 in a column shifted right by the widest switch plus
        /// 50.
        /// </summary>
        private void LayoutSwitches()
        {
            int maxWidth = 0;
            int curSwitchX = 16;
            int curSwitchY = 0;

            Point autoscroll = mBottomPanel.AutoScrollPosition;
            SuspendLayout();
            for (int i = 0; i < mSwitchHeaders.Count; ++i)
            {
                if (curSwitchX > 32000)
                {
                    curSwitchX = 16;
                    curSwitchY += maxWidth + 50;
                }
                VSwitchControl vSwitch = (VSwitchControl)mSwitches[i];
                Point vSwitchLocation = new Point(curSwitchY, curSwitchX + 20);
                // AutoScrollPosition is negative when scrolled, so offsetting by it places
                // controls relative to the scrolled content rather than the visible corner.
                vSwitchLocation.Offset(autoscroll);
                vSwitch.Location = vSwitchLocation;

                HeaderLabel vSwitchLabel =
                        (HeaderLabel)mSwitchHeaders[i];
                Point vSwitchLabelLocation = new Point(curSwitchY, curSwitchX);
                vSwitchLabelLocation.Offset(autoscroll);
                vSwitchLabel.SetBounds(vSwitchLabelLocation.X, vSwitchLabelLocation.Y, vSwitch.Width, 20);

                if (vSwitch.Width > maxWidth)
                    maxWidth = vSwitch.Width;
                curSwitchX += vSwitch.Height + 16 + 20;
            }

            // Gives an enclosing HostConfig the chance to resize around the new layout.
            if (Parent is HostConfig)
            {
                ((HostConfig)Parent).DoResize();
            }

            ResumeLayout();
        }

        private void vSwitch_SizeChanged(object sender, EventArgs args)
        {
            LayoutSwitches();
        }

        #endregion

        #region Implementation of EvteTo.CustomControls.ViewEx

        /// <summary>
        /// The poller and VM listeners are active only while the view is visible; each show
        /// re-subscribes and pulls fresh data.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
                RegisterDataListeners();
            else
                UnregisterDataListeners();
        } 

        #endregion

        /// <summary>
        /// Called when a host node is removed. It destroys and uncaches that host's poller, and
        /// clears mPoller if it was the active one, so later enable calls are skipped.
        /// </summary>
        private void OnHostNodeRemoved(object sender)
        {
            HostSystemNode node = sender as HostSystemNode;
            if (mPollers.ContainsKey(node))
            {
                PropertyPoller_PCImpl poller = mPollers[node];
                poller.Destroy();
                mPollers.Remove(node);
                if (mPoller == poller)
                    mPoller = null;
            }
        }
    }
}
