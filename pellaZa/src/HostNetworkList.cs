/*
 * Keeps a network list view filled with the virtual machine port group names of the selected host.
 * Each host gets its own property poller, created on first selection and kept in mPollers, which
 * fetches the host network system's NetworkInfo. Poll results reach OnUpdate, which stores the
 * NetworkInfo and passes RefreshData to the list view's Invoke so the list is rebuilt there. Only
 * the selected host's poller runs, and only while the list view is visible; a host's poller is
 * destroyed when its node reports its removal.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure;
using VIUtil = VirtualInfrastructure.Utils;
using static Vmomi.Core.PropertyCollector;
using System.Windows.Forms;

using Vmomi.Host;

using VmomiSupport;

using torveTia;
using pellaZa.Common;
using pellaZa.PropViews;
using pellaZa.HostConfig.EthernetVSwitches;
using Util = pellaZa.HostConfig.EthernetVSwitches.Util;

namespace pellaZa
{
    internal class HostNetworkList
    {
        /// <summary>
        /// Passed to each new poller as its polling interval.
        /// </summary>
        private const int POLL_INTERVAL = 10000;

        private NetworkListView mNetworkList;
        private NetworkSystem mNetworkSystem;
        /// <summary>
        /// Last NetworkInfo received; OnUpdate writes it and RefreshData reads it, and it keeps its
        /// old value when an update carries none.
        /// </summary>
        private NetworkInfo mNetworkInfo;
        private HostSystemNode mSelectedHostNode;
        private PropertyPoller_PCImpl mPoller;
        /// <summary>
        /// One poller per host node ever selected; reselecting a host reuses its entry, and
        /// OnHostNodeRemoved destroys and drops it.
        /// </summary>
        private Dictionary<HostSystemNode, PropertyPoller_PCImpl> mPollers = new Dictionary<HostSystemNode, PropertyPoller_PCImpl>();

        public HostNetworkList(NetworkListView listView)
        {
            mNetworkList = listView;
            mNetworkList.OnVisibleChangedEvent += new ListViewVisibleChangedListener(OnVisibleChanged);
        }

        public HostSystemNode SelectedHostNode
        {
            get
            {
                return mSelectedHostNode;
            }
            set
            {
                // Reselecting the same host, passing null, or a node without a managed object
                // keeps the current host and poller.
                if (mSelectedHostNode == value
                    || value == null
                    || value.ManagedObject == null)
                {
                    return;
                }
                // Pausing the previous host's poller keeps only one host polled at a time.
                if (mSelectedHostNode != null && mPoller != null)
                {
                    mPoller.Enabled = false;
                }

                mSelectedHostNode = value;
                // mNetworkSystem must be set before CreateFilterSpec runs, since the filter
                // targets whatever it holds.
                mNetworkSystem = mSelectedHostNode.NetworkSystem;
                if (mPollers.ContainsKey(mSelectedHostNode))
                {
                    mPoller = mPollers[mSelectedHostNode];
                }
                else
                {
                    if (mNetworkSystem != null)
                    {
                        mPoller = new PropertyPoller_PCImpl(POLL_INTERVAL, this.CreateFilterSpec(),
                           new NotifyHandler<ObjectContentArray>(this.OnUpdate), mSelectedHostNode.Owner.Service, true);
                        mPollers.Add(mSelectedHostNode, mPoller);
                        // Registered only when the poller is first created, since later selections
                        // of this host find it in mPollers.
                        mSelectedHostNode.NodeRemovalListeners += this.OnHostNodeRemoved;
                    }
                    else
                    {
                        // A host without a network system gets no poller, and the list is emptied
                        // at once.
                        mPoller = null;
                        mNetworkInfo = null;
                        mNetworkList.ClearPageData();
                    }
                }
  
                // While the list is hidden the poller stays off; OnVisibleChanged starts it once
                // the list is shown.
                if (mPoller != null && this.mNetworkList.Visible)
                {
                    this.mPoller.Enabled = true;
                    this.mPoller.RetrieveData();
                }               
            }
        }

        /// <summary>
        /// Builds a filter for one object, the network system itself (Skip is false so its own
        /// properties are reported), with NetworkInfo as the only property.
        /// </summary>
        private FilterSpec CreateFilterSpec()
        {
            FilterSpec spec = FilterSpec.NewInstance();

            ObjectSpec objectSpec = ObjectSpec.NewInstance();
            objectSpec.Obj = this.mNetworkSystem;
            objectSpec.Skip = false;
            spec.ObjectSet.Append(objectSpec);


            spec.PropSet = VIUtil.PropertyCollectorOps.ToPropSpecs(new PropertyPath[] { VmomiSupport.MetaTypes.Vmomi.Host.NetworkSystem.PropertyPath.NetworkInfo });
            return spec;
        }

        /// <summary>
        /// Each object content's property set is scanned for NetworkInfo; the list is rebuilt
        /// through Invoke only when a NetworkInfo is at hand, which may be one kept from an earlier
        /// update.
        /// </summary>
        private void OnUpdate(ObjectContentArray oArr)
        {
            foreach (Vmomi.Core.PropertyCollector.ObjectContent oc in oArr)
            {
                Vmomi.DynamicPropertyArray props = oc.PropSet;
                foreach (Vmomi.DynamicProperty dprop in props)
                {
                    if (dprop.Name == VmomiSupport.MetaTypes.Vmomi.Host.NetworkSystem.PropertyPath.NetworkInfo)
                    {
                        mNetworkInfo = dprop.Val as Vmomi.Host.NetworkInfo;
                    }
                }

                if (mNetworkInfo != null)
                {
                    MethodInvoker uiAction = delegate()
                    {
                        this.RefreshData();
                    };

                    mNetworkList.Invoke(uiAction);
                }
            }
            
        }

        private void RefreshData()
        {
            if (mNetworkInfo == null)
            {
                return;
            }
            // The list is cleared first, so a rebuild never stacks names twice; any exception in
            // the loop ends the rebuild, with the names already added still shown.
            mNetworkList.ClearPageData();

            try
            {
                string mProductLineId = SelectedHostNode.ProductInfo.ProductLineId;

                // Add Vswitch
                foreach (VirtualSwitch vSwitch in mNetworkInfo.Vswitch)
                {
                    RefreshNetwork(vSwitch, mProductLineId);
                }
            }
            catch (Exception)
            {
                // no Network
            }
        }

        /// <summary>
        /// Only port groups that GetPortGroupVnic classifies as virtual machine groups, judged with
        /// the host's product line id, are added by spec name; other kinds are skipped.
        /// </summary>
        private void RefreshNetwork(VirtualSwitch vSwitch, string mProductLineId)
        {
            // Add Portgroup       
            for (int j = 0; j < vSwitch.Portgroup.Count; j++)
            {
                PortGroup portGroup = vSwitch.Portgroup[j];
                Vmomi.Host.VirtualNic mVnic = null;

                // Choose Service console and Virtual machine PortGroup
                Util.PortGroupType mPortGroupType =
                    Util.GetPortGroupVnic(portGroup, mNetworkInfo, ref mVnic, mProductLineId);

                switch (mPortGroupType)
                {
                    case Util.PortGroupType.VirtualMachine:
                        {
                            string portGroupName = portGroup.Spec.Name;
                            mNetworkList.AddItem(portGroupName);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Showing the list resumes polling with an immediate fetch; hiding it pauses polling
        /// without destroying the poller.
        /// </summary>
        private void OnVisibleChanged()
        {
            if (this.mNetworkList.Visible && mPoller != null)
            {
                this.mPoller.Enabled = true;
                this.mPoller.RetrieveData();
            }
            else if (!this.mNetworkList.Visible && mPoller != null)
            {
                this.mPoller.Enabled = false;
            }
        }

        /// <summary>
        /// Destroys and forgets the removed host's poller, so selecting that host again later
        /// creates a new one.
        /// </summary>
        private void OnHostNodeRemoved(object sender)
        {
            HostSystemNode hostNode = sender as HostSystemNode;
            if (mPollers.ContainsKey(hostNode))
            {
                PropertyPoller_BaseImpl<ObjectContentArray> poller = mPollers[hostNode];
                poller.Destroy();
                mPollers.Remove(hostNode);
            }
        }
    }
}
