/*
 * Shows a host node's datastore summaries as rows of name, capacity and free space, with each size
 * formatted in base-1024 units. Setting DataNode moves the single DatastoreSummary listener from
 * the old node to the new one and refills at once. Later summary changes arrive through
 * OnDataUpdate, which posts Fill to the control's thread. A null DataNode drops the listener and
 * leaves the list empty.
 */
using System;
using System.Windows.Forms;
using VirtualInfrastructure;
using VpxClientCommon;
using torveTia;
using pellaZa.Common;
using XhmMeta = VmomiSupport.MetaTypes.Dorsalix;

namespace pellaZa.PropViews
{
    /// <summary>
    /// The datastores of a host with their capacity and free space, kept current while a host is
    /// set (the summary page sets it only while shown).
    /// </summary>
    public class DatastoreListView : ViewData
    {
        private readonly ListView mList = new ListView();
        private HostSystemNode mDataNode;

        public DatastoreListView()
        {
            mList.View = View.Details;
            mList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            mList.FullRowSelect = true;
            mList.Dock = DockStyle.Fill;
            mList.SmallImageList = new ImageList();
            mList.SmallImageList.Images.Add(PluginResource.disk);
            mList.Columns.Add(PluginResource.AddHostWizard_PageHostSummary_Datastores, 160);
            mList.Columns.Add("Capacity", 90, HorizontalAlignment.Right);
            mList.Columns.Add("Free", 90, HorizontalAlignment.Right);
            Controls.Add(mList);
        }

        public HostSystemNode DataNode
        {
            get { return mDataNode; }
            set
            {
                // Returning on the same node keeps the listener from being added twice and skips a
                // needless refill.
                if (value == mDataNode)
                {
                    return;
                }
                if (mDataNode != null)
                {
                    mDataNode.UnsubscribePropertyListener((PropertyPath)XhmMeta.HostSystem.PropertyPath.DatastoreSummary, OnDataUpdate);
                }
                mDataNode = value;
                if (mDataNode != null)
                {
                    mDataNode.SubscribePropertyListener((PropertyPath)XhmMeta.HostSystem.PropertyPath.DatastoreSummary, OnDataUpdate);
                }
                Fill();
            }
        }

        private void OnDataUpdate(XhmObjectUpdateArray updates)
        {
            // BeginInvoke moves the refill to the control's thread but needs a window handle, so
            // updates that arrive before the handle exists are dropped.
            if (IsHandleCreated)
            {
                BeginInvoke((MethodInvoker)Fill);
            }
        }

        private void Fill()
        {
            // The whole list is cleared and rebuilt on every update, and BeginUpdate and EndUpdate
            // keep it to one redraw.
            mList.BeginUpdate();
            mList.Items.Clear();
            Vmomi.Datastore.SummaryArray summaries = mDataNode != null ? mDataNode.DatastoreSummary : null;
            if (summaries != null)
            {
                foreach (Vmomi.Datastore.Summary summary in summaries)
                {
                    // Image 0 is the single disk image that the constructor adds.
                    ListViewItem item = new ListViewItem(summary.Name, 0);
                    item.SubItems.Add(Format.Storage(summary.Capacity, 2, null, null, "B", 1024));
                    item.SubItems.Add(Format.Storage(summary.FreeSpace, 2, null, null, "B", 1024));
                    mList.Items.Add(item);
                }
            }
            mList.EndUpdate();
        }
    }
}
