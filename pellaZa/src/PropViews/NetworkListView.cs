using System;
using System.Windows.Forms;
using VpxClientCommon;

namespace pellaZa.PropViews
{
    /// <summary>
    /// A one-column list of network names, filled by HostNetworkList or VmNetworkList. It tells
    /// them when it is shown or hidden, so they poll only while it is visible.
    /// </summary>
    public class NetworkListView : ViewData
    {
        private readonly ListView mList = new ListView();

        public event ListViewVisibleChangedListener OnVisibleChangedEvent;

        public NetworkListView()
        {
            mList.View = View.Details;
            mList.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            mList.FullRowSelect = true;
            mList.Dock = DockStyle.Fill;
            mList.SmallImageList = new ImageList();
            mList.SmallImageList.Images.Add(PluginResource.network);
            mList.Columns.Add(PluginResource.AddHostWizard_PageHostSummary_Networks, 200);
            Controls.Add(mList);
        }

        public void ClearPageData()
        {
            mList.Items.Clear();
        }

        public void AddItem(string name)
        {
            mList.Items.Add(name, 0);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (OnVisibleChangedEvent != null)
            {
                OnVisibleChangedEvent();
            }
        }
    }
}
