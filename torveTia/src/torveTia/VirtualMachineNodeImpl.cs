/*
 * Keeps a cached copy of one virtual machine's name, power state, summary, datastore summaries and
 * network summaries for an inventory tree. Property updates come into ProcessUpdateProperty, which
 * uses the property path to pick a DiffAndUpdate method. That method compares the value with the
 * cache, stores it and returns an update array only when it counts as changed. A non-null result
 * is sent to the listener registered under that property name. The summary getters fetch data
 * through RefreshData when their cache is still null.
 */
using System;
using System.Diagnostics;

using VirtualInfrastructure;
using Vmsg = VmomiSupport.Global;
using Vmomi = VimVmomi;
using XhmMeta = VmomiSupport.MetaTypes.Dorsalix;

namespace torveTia
{
   /// <summary>
   /// Takes mName, mParentNode and mPropertyListenerMap from the base class, and relies on it for
   /// RefreshData and CreateUpdateInfoForNewAttri.
   /// </summary>
   internal class VirtualMachineNodeImpl : InventoryTreeNodeImpl, VirtualMachineNode
   {
      /// <summary>
      /// Starts as poweredOff, so a first update that reports poweredOff is not seen as a change
      /// and fires nothing.
      /// </summary>
      private Vmomi.VirtualMachine.PowerState mPowerState = Vmomi.VirtualMachine.PowerState.poweredOff;
      /// <summary>
      /// Null means the summary has not been received yet. The VmSummary getter uses that to decide
      /// whether to refresh.
      /// </summary>
      private Vmomi.Vm.Summary mVmSummary = null;
      private Vmomi.Datastore.SummaryArray mVmDatastoreSummary = null;
      private Vmomi.Network.SummaryArray mNetwork = null;
      // ctors
      public VirtualMachineNodeImpl(InventoryData owner, InternalInventoryTreeNode parent,
                                    VirtualInfrastructure.ManagedObject mo)
               : base(owner, parent, mo)
      {
         Initialize();
      }

      /// <summary>
      /// Gives the base class the five VM property paths this node caches. Config.Name is handled
      /// in ProcessUpdateProperty but is not listed here.
      /// </summary>
      protected override PropertyPath[] GetAllEmptyProperty()
      {
         return new PropertyPath[] {
            XhmMeta.VirtualMachine.PropertyPath.Name,
            XhmMeta.VirtualMachine.PropertyPath.Runtime.PowerState,
            XhmMeta.VirtualMachine.PropertyPath.Summary,
            XhmMeta.VirtualMachine.PropertyPath.DatastoreSummary,
            XhmMeta.VirtualMachine.PropertyPath.NetworkSummary
         };
      }

      public override void ProcessUpdateProperty(Vmomi.DynamicProperty dProperty)
      {
         // The assert only runs in debug builds. In a release build a null argument throws at the
         // first dProperty.Name access.
         Debug.Assert(dProperty != null);

         // Stays null for a path that matches no branch, and for values that did not change, so
         // nothing is fired in those cases.
         XhmObjectUpdateArray updateArray = null;
         if (dProperty.Name == XhmMeta.VirtualMachine.PropertyPath.Runtime.PowerState)
         {
            // This unboxes the value, so Val must hold a PowerState. Another type throws
            // InvalidCastException, and null throws NullReferenceException.
            updateArray = DiffAndUpdateVMPowerState(
                            (Vmomi.VirtualMachine.PowerState)dProperty.Val);
         }
         else if (dProperty.Name == XhmMeta.VirtualMachine.PropertyPath.Config.Name)
         {
            // Using "as" turns a non-string value into null, which is then compared with the
            // cached name like any other value.
            updateArray = DiffAndUpdateVMName(dProperty.Val as String);
         }
         else if (dProperty.Name == XhmMeta.VirtualMachine.PropertyPath.Name)
         {
            updateArray = DiffAndUpdateVMName(dProperty.Val as String);
         }
         else if (dProperty.Name == XhmMeta.VirtualMachine.PropertyPath.NetworkSummary)
         {
            updateArray = DiffAndUpdateVMNetworkSummary(
                                        dProperty.Val as Vmomi.Network.SummaryArray);
         }
         else if (dProperty.Name == XhmMeta.VirtualMachine.PropertyPath.DatastoreSummary)
         {
            updateArray = DiffAndUpdateVMDatastoreSummary(
                                        dProperty.Val as Vmomi.Datastore.SummaryArray);
         }
         else if (dProperty.Name == XhmMeta.VirtualMachine.PropertyPath.Summary)
         {
            updateArray = DiffAndUpdateVMSummary(dProperty.Val as Vmomi.Vm.Summary);
         }

         // A change is dropped without notice if no listener is registered under this exact
         // property name.
         if (updateArray != null && mPropertyListenerMap.ContainsKey(dProperty.Name.Value))
         {
            mPropertyListenerMap[dProperty.Name.Value].FireNotification(updateArray);
         }
      }

      #region Private Update Info
      private XhmObjectUpdateArray DiffAndUpdateVMPowerState(
                     Vmomi.VirtualMachine.PowerState newPowerState)
      {
         if (newPowerState != mPowerState)
         {
            mPowerState = newPowerState;
            return CreateUpdateInfoForNewAttri(XhmMeta.VirtualMachine.PropertyPath.Runtime.PowerState, newPowerState);
         }
         return null;
      }

      private XhmObjectUpdateArray DiffAndUpdateVMName(String newName)
      {
         // String.Compare is culture-sensitive and treats two nulls as equal, so a change from
         // null to "" or the reverse counts as a change.
         if (String.Compare(newName, mName) != 0)
         {
            mName = newName;
            // The update always carries the Config.Name path, even when the name came in through
            // PropertyPath.Name.
            return CreateUpdateInfoForNewAttri(XhmMeta.VirtualMachine.PropertyPath.Config.Name, newName);
         }
         return null;
      }

      private XhmObjectUpdateArray DiffAndUpdateVMSummary(Vmomi.Vm.Summary newSummary)
      {
         // The first value is stored and reported even if it is null. In that case the cache stays
         // null, and the next call takes this branch again.
         if (mVmSummary == null)
         {
            mVmSummary = newSummary;
            return CreateUpdateInfoForNewAttri(XhmMeta.VirtualMachine.PropertyPath.Summary, newSummary);
         }

         // A null summary skips the comparison, replaces the cache and is reported as a change.
         if (newSummary != null)
         {
            // Only the listed fields are compared. A section counts only when it is non-null in
            // both the old and the new summary, so a section that appears or disappears by itself
            // is not a change. For example, NumCpu going from 2 to 4 sets isChanged.
            bool isChanged =
               ((newSummary.Config != null && mVmSummary.Config != null)
                  && ((String.Compare(newSummary.Config.Name, mVmSummary.Config.Name) != 0)
                      || (newSummary.Config.NumCpu != mVmSummary.Config.NumCpu)
                      || (newSummary.Config.MemorySizeMB != mVmSummary.Config.MemorySizeMB)))
               || (newSummary.Runtime != null && mVmSummary.Runtime != null
                  && (newSummary.Runtime.PowerState != mVmSummary.Runtime.PowerState))
               || (newSummary.Storage != null && mVmSummary.Storage != null
                  && ((newSummary.Storage.Committed != mVmSummary.Storage.Committed)
                      || (newSummary.Storage.Uncommitted != mVmSummary.Storage.Uncommitted)
                      || (newSummary.Storage.Unshared != mVmSummary.Storage.Unshared)))
               || (newSummary.QuickStats_ != null && mVmSummary.QuickStats_ != null
                  && (newSummary.QuickStats_.OverallCpuUsage != mVmSummary.QuickStats_.OverallCpuUsage))
               || (newSummary.Guest != null && mVmSummary.Guest != null
                  && ((String.Compare(newSummary.Guest.GuestFullName, mVmSummary.Guest.GuestFullName) != 0)
                      || (String.Compare(newSummary.Guest.IpAddress, mVmSummary.Guest.IpAddress) != 0)
                      || (String.Compare(newSummary.Guest.HostName, mVmSummary.Guest.HostName) != 0)
                      || (String.Compare(newSummary.Guest.ToolsVersionStatus, mVmSummary.Guest.ToolsVersionStatus) != 0)
                      || (String.Compare(newSummary.Guest.ToolsRunningStatus, mVmSummary.Guest.ToolsRunningStatus) != 0)));

            // When nothing changed the old object stays cached, so fields left out of the
            // comparison above keep their earlier values.
            if (!isChanged)
               return null;
         }

         mVmSummary = newSummary;
         return CreateUpdateInfoForNewAttri(XhmMeta.VirtualMachine.PropertyPath.Summary, newSummary);
      }

      /// <summary>
      /// Treats the arrays as sets of names, checked in both directions. Order, duplicates and
      /// every field other than Name are ignored. Old {A,B} against new {B,A} returns null, while
      /// old {A,B} against new {A} is reported because B has no match.
      /// </summary>
      private XhmObjectUpdateArray DiffAndUpdateVMNetworkSummary(Vmomi.Network.SummaryArray newNetworkSummary)
      {
         // A null cache takes the first array as is; a later null array replaces the cache and is
         // reported as a change.
         if (mNetwork == null || newNetworkSummary == null)
         {
            mNetwork = newNetworkSummary;
            return CreateUpdateInfoForNewAttri(XhmMeta.VirtualMachine.PropertyPath.NetworkSummary, newNetworkSummary);
         }
         // Looks for any old name that is missing from the new array, which means a network was
         // removed.
         foreach (Vmomi.Network.Summary oldNetworkSummary in mNetwork)
         {
            bool isMatched = false;
            foreach (Vmomi.Network.Summary newNetworkSummaryInLoop in newNetworkSummary)
            {
               if (String.Compare(oldNetworkSummary.Name, newNetworkSummaryInLoop.Name) == 0)
               {
                  isMatched = true;
                  break;
               }
            }
            if (!isMatched)
            {
               mNetwork = newNetworkSummary;
               return CreateUpdateInfoForNewAttri(XhmMeta.VirtualMachine.PropertyPath.NetworkSummary, newNetworkSummary);
            }
         }
         // Looks for any new name that is missing from the old array, which means a network was
         // added.
         foreach (Vmomi.Network.Summary newNetworkSummaryInLoop in newNetworkSummary)
         {
            bool isMatched = false;
            foreach (Vmomi.Network.Summary oldtNetworkSummary in mNetwork)
            {
               if (String.Compare(oldtNetworkSummary.Name, newNetworkSummaryInLoop.Name) == 0)
               {
                  isMatched = true;
                  break;
               }
            }
            if (!isMatched)
            {
               mNetwork = newNetworkSummary;
               return CreateUpdateInfoForNewAttri(XhmMeta.VirtualMachine.PropertyPath.NetworkSummary, newNetworkSummary);
            }
         }
         return null;
      }

      private XhmObjectUpdateArray DiffAndUpdateVMDatastoreSummary(Vmomi.Datastore.SummaryArray newDatastoreSummary)
      {
         // Whether this counts as a change is decided entirely by
         // DiffUtil.IsDatastoreSummaryArrayUpdated.
         if (DiffUtil.IsDatastoreSummaryArrayUpdated(mVmDatastoreSummary, newDatastoreSummary))
         {
            mVmDatastoreSummary = newDatastoreSummary;
            return CreateUpdateInfoForNewAttri(XhmMeta.VirtualMachine.PropertyPath.DatastoreSummary, newDatastoreSummary);
         }
         return null;
      }
      #endregion

      public Vmomi.VirtualMachine.PowerState PowerState
      {
         // Unlike the getters below, this never refreshes. It returns poweredOff until an update
         // arrives.
         get { return mPowerState; }
      }

      public Vmomi.Vm.Summary VmSummary
      {
         get
         {
            if (mVmSummary == null)
            {
               // If the refresh does not fill the cache, the getter returns null, and the next
               // access tries to refresh again.
               RefreshData(new PropertyPath[] { XhmMeta.VirtualMachine.PropertyPath.Summary });
            }
            return mVmSummary;
         }
      }

      public Vmomi.Datastore.SummaryArray VmDatastoreSummary
      {
         get
         {
            if (mVmDatastoreSummary == null)
            {
               RefreshData(new PropertyPath[] { XhmMeta.VirtualMachine.PropertyPath.DatastoreSummary });
            }
            return mVmDatastoreSummary;
         }
      }

      public Vmomi.Network.SummaryArray Network
      {
         get
         {
            if (mNetwork == null)
            {
               RefreshData(new PropertyPath[] { XhmMeta.VirtualMachine.PropertyPath.NetworkSummary });
            }
            return mNetwork;
         }
      }

      public bool IsOpenConsoleEnabled
      {
         get
         {
            // The parent must be a HostSystemNode. Any other parent makes hostNode null, and the
            // next line then throws.
            HostSystemNode hostNode = mParentNode as HostSystemNode;
            Dorsalix.HostSystem.TermServiceState termServiceState = hostNode.TsState;
            // True only when VM connect is installed and the terminal service is Running or
            // Stopped. Any other state gives false.
            return (hostNode.IsVmConnectInstalled
                     && (termServiceState == Dorsalix.HostSystem.TermServiceState.Running
                     || termServiceState == Dorsalix.HostSystem.TermServiceState.Stopped));
         }
      }
   }
}
