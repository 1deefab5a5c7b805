/*
 * Shows one machine's guest OS, CPU count, memory, power state, host, guest address and DNS name
 * in a two-column table, above a network list that VmNetworkList fills. The view listens to the
 * node's summary and power state only while it is visible and a node is set. mListening guards
 * Listen and Unlisten so that listeners are never added twice or removed when absent. Each
 * notification posts ShowSummary to the control's thread, which rereads the node and rewrites the
 * labels.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VirtualInfrastructure;
using VpxClientCommon;
using torveTia;
using pellaZa.Common;
using pellaZa.PropViews;
using XhmMeta = VmomiSupport.MetaTypes.Dorsalix;

namespace pellaZa
{
    /// <summary>
    /// The summary tab of a virtual machine: its general facts from the machine's summary and the
    /// networks it is on (polled by VmNetworkList). The facts follow the node's summary and power
    /// state while the tab is shown.
    /// </summary>
    internal class VMSummaryView : ViewData
    {
        private readonly TableLayoutPanel mGeneral = new TableLayoutPanel();
        private readonly Label mGuestOs;
        private readonly Label mCpus;
        private readonly Label mMemory;
        private readonly Label mState;
        private readonly Label mHost;
        private readonly Label mIpAddress;
        private readonly Label mDnsName;
        private readonly NetworkListView mNetworkListView = new NetworkListView();
        private readonly VmNetworkList mVmNetworkList;
        private VirtualMachineNode mVmNode;
        /// <summary>
        /// True while both listeners are registered on mVmNode. It stops repeated show events from
        /// subscribing twice and stops Unlisten from removing listeners that were never added.
        /// </summary>
        private bool mListening;

        public VMSummaryView()
        {
            BackColor = Color.White;
            mGeneral.ColumnCount = 2;
            mGeneral.AutoSize = true;
            mGeneral.Dock = DockStyle.Top;
            mGeneral.Padding = new Padding(8);
            mGuestOs = AddRow("Guest OS:");
            mCpus = AddRow("CPU:");
            mMemory = AddRow("Memory:");
            mState = AddRow("State:");
            mHost = AddRow("Host:");
            mIpAddress = AddRow("IP Address:");
            mDnsName = AddRow("DNS Name:");
            mNetworkListView.Dock = DockStyle.Fill;
            Controls.Add(mNetworkListView);
            // The table is added after the network list so that docking gives the table the top
            // first and the list fills what remains.
            Controls.Add(mGeneral);
            mVmNetworkList = new VmNetworkList(mNetworkListView);
        }

        public VirtualMachineNode SelectVmNode
        {
            get { return mVmNode; }
            set
            {
                // Null nodes, nodes without a managed object and the current node are all ignored,
                // so the view goes on showing the machine it already had.
                if (value == null || value.ManagedObject == null || value == mVmNode)
                {
                    return;
                }
                // Unlisten has to run while mVmNode still holds the old node, because it
                // unsubscribes from whatever mVmNode refers to.
                Unlisten();
                mVmNode = value;
                if (Visible)
                {
                    Listen();
                }
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                Listen();
            }
            else
            {
                Unlisten();
            }
        }

        /// <summary>
        /// Each call adds a caption label and an empty value label, which the two-column table
        /// places side by side on a new row. The value label is returned for ShowSummary to fill.
        /// </summary>
        private Label AddRow(string caption)
        {
            Label key = new Label();
            key.Text = caption;
            key.AutoSize = true;
            Label value = new Label();
            value.AutoSize = true;
            mGeneral.Controls.Add(key);
            mGeneral.Controls.Add(value);
            return value;
        }

        private void Listen()
        {
            if (mVmNode == null || mListening)
            {
                return;
            }
            mVmNode.SubscribePropertyListener((PropertyPath)XhmMeta.VirtualMachine.PropertyPath.Summary, OnDataUpdate);
            mVmNode.SubscribePropertyListener((PropertyPath)XhmMeta.VirtualMachine.PropertyPath.Runtime.PowerState, OnDataUpdate);
            mListening = true;
            // The network list receives the node only here, so it learns of a newly selected
            // machine when the view is shown.
            mVmNetworkList.SelectedVmNode = mVmNode;
            ShowSummary();
        }

        private void Unlisten()
        {
            if (mVmNode == null || !mListening)
            {
                return;
            }
            mVmNode.UnsubscribePropertyListener((PropertyPath)XhmMeta.VirtualMachine.PropertyPath.Summary, OnDataUpdate);
            mVmNode.UnsubscribePropertyListener((PropertyPath)XhmMeta.VirtualMachine.PropertyPath.Runtime.PowerState, OnDataUpdate);
            mListening = false;
        }

        private void OnDataUpdate(XhmObjectUpdateArray updates)
        {
            if (IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)ShowSummary);
            }
        }

        private void ShowSummary()
        {
            if (mVmNode == null)
            {
                return;
            }
            // State and host are written even without a summary. When the summary or its config is
            // missing, the other labels keep their earlier text.
            mState.Text = Helper.FormatVmPowerState(mVmNode.PowerState);
            mHost.Text = mVmNode.ParentNode != null ? mVmNode.ParentNode.Name : "";
            Vmomi.Vm.Summary summary = mVmNode.VmSummary;
            if (summary == null)
            {
                return;
            }
            if (summary.Config != null)
            {
                mGuestOs.Text = summary.Config.GuestFullName;
                mCpus.Text = summary.Config.NumCpu.ToString();
                mMemory.Text = Format.Storage(summary.Config.MemorySizeMB, 2, "m", null, "B", 1024);
            }
            mIpAddress.Text = summary.Guest != null ? summary.Guest.IpAddress : "";
            mDnsName.Text = summary.Guest != null ? summary.Guest.HostName : "";
        }
    }
}
