/*
 * Lists the network names of the selected virtual machine in a NetworkListView and keeps them
 * current by polling. Setting SelectedVmNode creates or reuses a property poller for that node
 * that collects only the VM's network summary. OnUpdate stores the result and marshals RefreshData
 * onto the list's thread to rebuild the rows. Pollers run only while the list is visible,
 * switching the selection disables the previous poller, and a node's removal destroys its poller.
 */
using System.Windows.Forms;
using System.Collections.Generic;
using Vmomi;
using static Vmomi.Core.PropertyCollector;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using VmomiSupport.MetaTypes.Dorsalix;
using torveTia;
using VirtualMachine = VmomiSupport.MetaTypes.Dorsalix.VirtualMachine;
using pellaZa.PropViews;
using EvteTo.CustomControls;

namespace pellaZa
{
   internal class VmNetworkList
   {
      private NetworkListView mNetworkList;
      /// <summary>
      /// Holds one poller per node ever selected, so reselecting a node reuses its poller; entries
      /// are removed only in OnVmNodeRemoved.
      /// </summary>
      private Dictionary<VirtualMachineNode, PropertyPoller_PCImpl> mPollers =
         new Dictionary<VirtualMachineNode, PropertyPoller_PCImpl>();
      private Network.SummaryArray mVmNetworkSummary;
      private VirtualMachineNode mSelectedVmNode;
      private PropertyPoller_PCImpl mPoller;
      private const int POLL_INTERVAL = 10000;

      public VmNetworkList(NetworkListView listView)
      {
         mNetworkList = listView;
         mNetworkList.OnVisibleChangedEvent +=
            new ListViewVisibleChangedListener(OnVisibleChanged);
      }

      public VirtualMachineNode SelectedVmNode
      {
         get { return mSelectedVmNode; }
         set
         {
            // Null, or a node with no managed object, is ignored, so this setter never clears the
            // selection; only OnVmNodeRemoved sets it back to null.
            if (mSelectedVmNode == value)
            {
               return;
            }

            if (value == null)
            {
               return;
            }

            if (value.ManagedObject == null)
            {
               return;
            }

            // Disables the old poller before switching so that only the newly selected node keeps
            // polling.
            if (mSelectedVmNode != null)
            {
               if (mPoller != null)
               {
                  mPoller.Enabled = false;
               }
            }

            mSelectedVmNode = value;
            if (mPollers.ContainsKey(mSelectedVmNode))
            {
               mPoller = mPollers[mSelectedVmNode];
            }
            else
            {
               // CreateFilterSpec reads SelectedVmNode, so mSelectedVmNode must already be
               // assigned before this call.
               mPoller = new PropertyPoller_PCImpl(
                        POLL_INTERVAL,
                        CreateFilterSpec(),
                        OnUpdate,
                        mSelectedVmNode.Owner.Service,
                        true
                        );

               mPollers.Add(mSelectedVmNode, mPoller);
               // Registered only when the poller is created, so each node's removal is handled
               // once and destroys its own poller.
               mSelectedVmNode.NodeRemovalListeners += OnVmNodeRemoved;
            }

            // A hidden list leaves the poller disabled; OnVisibleChanged enables it and fetches
            // data once the list is shown.
            if ((mPoller != null) && (mNetworkList.Visible))
            {
               mPoller.Enabled = true;
               mPoller.RetrieveData();
            }
         }
      }

      private FilterSpec CreateFilterSpec()
      {
               FilterSpec filterSpec = FilterSpec.NewInstance();
               // Step 1: Create "object specification" 
               ObjectSpec ospec = ObjectSpec.NewInstance();
               ospec.Obj = (ManagedObject)SelectedVmNode.ManagedObject;
               ospec.Skip = false;
               filterSpec.ObjectSet.Append(ospec);

               // Step 2: Create "property specification" 
               // Determines which properties are to be collected.
               PropertyPath[] propertyPath = new PropertyPath[] { VirtualMachine.PropertyPath.NetworkSummary };
               filterSpec.PropSet = PropertyCollectorOps.ToPropSpecs(propertyPath);
               return filterSpec;
      }

      /// <summary>
      /// Receives collector results; a NetworkSummary property in any object replaces the stored
      /// summary.
      /// </summary>
      private void OnUpdate(ObjectContentArray oArr)
      {
         foreach (ObjectContent o in oArr)
         {
            DynamicPropertyArray props = o.PropSet;
            foreach (DynamicProperty dp in props)
            {
               if (dp.Name == VirtualMachine.PropertyPath.NetworkSummary)
               {
                   mVmNetworkSummary = dp.Val as Network.SummaryArray;
               }
            }

            if (mVmNetworkSummary != null)
            {
               // Invoke runs RefreshData on the thread that owns the list control.
               mNetworkList.Invoke((MethodInvoker)delegate()
               {
                  RefreshData();
               });
            }
         }
      }

      private void RefreshData()
      {
         if (mVmNetworkSummary == null)
         {
            return;
         }

         // Rebuilds the rows from scratch: clears them, then adds one item per network name in
         // summary order.
         mNetworkList.ClearPageData();
         try
         {
            foreach (Network.Summary n in mVmNetworkSummary)
            {
               mNetworkList.AddItem(n.Name);
            }
         }
         catch { }
      }

      private void OnVisibleChanged()
      {
         if (mNetworkList.Visible && mPoller != null)
         {
            mPoller.Enabled = true;
            mPoller.RetrieveData();
         }
         else if (!mNetworkList.Visible && mPoller != null)
         {
            mPoller.Enabled = false;
         }
      }

      private void OnVmNodeRemoved(object sender)
      {
         VirtualMachineNode vmNode = sender as VirtualMachineNode;
         // Only nodes that got a poller through the setter are in the dictionary; any other node
         // is ignored.
         if (mPollers.ContainsKey(vmNode))
         {
            PropertyPoller_PCImpl poller = mPollers[vmNode];
            poller.Destroy();
            mPollers.Remove(vmNode);
            // Drops the references so that the setter and OnVisibleChanged no longer disable or
            // re-enable the destroyed poller.
            if (vmNode == mSelectedVmNode)
            {
               mPoller = null;
               mSelectedVmNode = null;
            }
         }
      }
   }
}
