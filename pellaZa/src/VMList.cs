/*
 * Lists virtual machine rows for the selected node. A root gives every machine under each of its
 * hosts, a host gives its own machines, and any other node gives nothing. Fill rebuilds all rows
 * and records each listener it adds, so Unsubscribe removes exactly those, and any watched change
 * triggers a complete refill. Listening happens only while the control is visible: showing it
 * fills the list, hiding it unsubscribes, and a selection change while hidden only drops the old
 * listeners.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EvteTo.CustomControls;
using VirtualInfrastructure;
using VpxClientCommon;
using torveTia;
using pellaZa.Common;
using pellaZa.Common.Actions;
using XhmMeta = VmomiSupport.MetaTypes.Dorsalix;

namespace pellaZa
{
    /// <summary>
    /// The virtual machines tab of the root (every machine of the service) or of a host (its
    /// machines): one row per machine with its state, host and address; right-clicking rows gives
    /// the inventory menu for them. While shown, the list follows machines and hosts that come and
    /// go and changes of name and power state.
    /// </summary>
    internal class VMList : ViewData
    {
        private readonly ListViewEx mList = new ListViewEx();
        /// <summary>
        /// Holds each node and property path this list listens to, paired so that Unsubscribe can
        /// remove every one with the same handler. It is emptied whenever listening stops.
        /// </summary>
        private readonly List<KeyValuePair<InventoryTreeNode, PropertyPath>> mSubscriptions =
            new List<KeyValuePair<InventoryTreeNode, PropertyPath>>();
        private InventoryTreeNode mSelectedNode;

        public VMList()
        {
            mList.Dock = DockStyle.Fill;
            mList.SmallImageList = new ImageList();
            mList.SmallImageList.Images.Add(PluginResource.PowerOffVM16);
            mList.SmallImageList.Images.Add(PluginResource.PowerOnVM16);
            mList.SmallImageList.Images.Add(PluginResource.SuspendVM16);
            mList.Columns.Add("Name", 180);
            mList.Columns.Add("State", 100);
            mList.Columns.Add("Host", 150);
            mList.Columns.Add("IP Address", 120);
            mList.ShowingContextMenu += delegate(object sender, ContextMenuEventArgs e)
            {
                // The inventory menu opens only when the right-click lands on a row.
                if (e.Item != null)
                {
                    UiActionUtils.ListViewData.ShowInventoryMenu(mList, e.Location);
                }
            };
            Controls.Add(mList);
        }

        public InventoryTreeNode SelectedNode
        {
            get { return mSelectedNode; }
            set
            {
                if (value == mSelectedNode)
                {
                    return;
                }
                // The old node's listeners go first, so a hidden list holds none after a change of
                // selection; Fill subscribes again when the list is shown.
                Unsubscribe();
                mSelectedNode = value;
                if (Visible)
                {
                    Fill();
                }
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                Fill();
            }
            else
            {
                Unsubscribe();
            }
        }

        /// <summary>
        /// Any watched change rebuilds the whole list, not one row. BeginInvoke moves the rebuild
        /// to the control's thread and is skipped while no handle exists.
        /// </summary>
        private void OnInventoryUpdate(XhmObjectUpdateArray updates)
        {
            if (IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)Fill);
            }
        }

        /// <summary>
        /// Rebuilds the rows and listens again to the nodes they come from.
        /// </summary>
        private void Fill()
        {
            // Unsubscribing first keeps each listener registered only once, since Fill subscribes
            // again to every node it reads. For example, one host with three machines ends with 1
            // + 3 × 2 = 7 entries: the host's Vm path, then name and power state for each machine.
            Unsubscribe();
            mList.BeginUpdate();
            mList.Items.Clear();
            if (mSelectedNode != null)
            {
                List<InventoryTreeNode> hosts = new List<InventoryTreeNode>();
                if (mSelectedNode is RootNode)
                {
                    // For a root, the host list itself is watched, so hosts that are added or
                    // removed trigger a refill.
                    Subscribe(mSelectedNode, (PropertyPath)XhmMeta.ServiceInstance.PropertyPath.Content.Hosts);
                    hosts.AddRange(mSelectedNode.ChildNodes);
                }
                else if (mSelectedNode is HostSystemNode)
                {
                    hosts.Add(mSelectedNode);
                }
                foreach (InventoryTreeNode host in hosts)
                {
                    // Watching each host's Vm path makes machines that are added or removed
                    // trigger a refill.
                    Subscribe(host, (PropertyPath)XhmMeta.HostSystem.PropertyPath.Vm);
                    foreach (InventoryTreeNode child in host.ChildNodes)
                    {
                        VirtualMachineNode vm = child as VirtualMachineNode;
                        if (vm != null)
                        {
                            AddRow(vm);
                        }
                    }
                }
            }
            mList.EndUpdate();
        }

        private void AddRow(VirtualMachineNode vm)
        {
            Subscribe(vm, (PropertyPath)XhmMeta.VirtualMachine.PropertyPath.Config.Name);
            Subscribe(vm, (PropertyPath)XhmMeta.VirtualMachine.PropertyPath.Runtime.PowerState);
            // Image indexes follow the constructor's order: 0 powered off, 1 powered on, 2
            // suspended. Any other power state shows the powered-off image.
            int image = vm.PowerState == Vmomi.VirtualMachine.PowerState.poweredOn ? 1
                : vm.PowerState == Vmomi.VirtualMachine.PowerState.suspended ? 2 : 0;
            ListViewItem item = mList.AddItem(vm.Name, image);
            mList.SetItemTag(item, vm);
            mList.AddTextSubItem(item, "state", 1, Helper.FormatVmPowerState(vm.PowerState));
            mList.AddTextSubItem(item, "host", 2, vm.ParentNode != null ? vm.ParentNode.Name : "");
            Vmomi.Vm.Summary summary = vm.VmSummary;
            // The address column stays empty when the machine has no summary, no guest data or no
            // address.
            string address = summary != null && summary.Guest != null ? summary.Guest.IpAddress : null;
            mList.AddTextSubItem(item, "ip", 3, address ?? "");
            mList.Items.Add(item);
        }

        private void Subscribe(InventoryTreeNode node, PropertyPath path)
        {
            node.SubscribePropertyListener(path, OnInventoryUpdate);
            mSubscriptions.Add(new KeyValuePair<InventoryTreeNode, PropertyPath>(node, path));
        }

        private void Unsubscribe()
        {
            foreach (KeyValuePair<InventoryTreeNode, PropertyPath> s in mSubscriptions)
            {
                s.Key.UnsubscribePropertyListener(s.Value, OnInventoryUpdate);
            }
            mSubscriptions.Clear();
        }
    }
}
