/*
 * Acts as the shared hardware context for the device dialogs. The constructor stores the VM node,
 * the output config spec, the IDE and SCSI bus managers, the config target, the device and config
 * options, the limit checker, the hot-add flag and the first device key. It then builds the IDE
 * and SCSI node selection lists and the datastore arrays. Later calls either read this state back
 * or rebuild a node list from its bus manager after a node is assigned. Datastores are looked up
 * by matching a path prefix, and new devices get keys from a counter that counts down.
 */
using System;
using System.Collections;
using System.Windows.Forms;

using VpxClient.Common.ControlBinding;
using VirtualInfrastructure.Utils;
using VpxClientCommon.Util;
using torveTia;

using VirtualMachineNode = torveTia.VirtualMachineNode;

namespace pellaZa.VMConfig.HWzInternals
{
   /// <summary>
   /// The management point for all things related to hardware properties and access.
   /// It exposes various pieces of information and operations contextually,
   /// on behalf of HardwareService and its dialogs, to support their needs.
   /// </summary>
   class VirtualContext : IVirtualContext
   {
      /// <summary>
      /// GetDeviceOptions searches this array by exact runtime type.
      /// </summary>
      private Vmomi.Vm.Device.VirtualDeviceOptionArray mDeviceOptions;
      /// <summary>
      /// Passed with the output spec's GuestId to ConfigHelpers.FindGOS to resolve the guest OS
      /// descriptor.
      /// </summary>
      private Vmomi.Vm.ConfigOption mConfigOptions;
      private ConfigLimitChecker mConfigLimitChecker;
      /// <summary>
      /// Source of datastores, networks and host device infos. GetDeviceInfos and DefaultDatastore
      /// need it to be non-null; BuildDatastoreArray and GetNetworks skip their work when it is
      /// null.
      /// </summary>
      private Vmomi.Vm.ConfigTarget mConfigTarget;

      private bool mIsHotAdd;
      /// <summary>
      /// Next key to hand out. AssignDeviceKey posts it and then decrements it, so a start of -100
      /// gives keys -100, -101, -102 in turn.
      /// </summary>
      private int mDeviceKey;

      private VirtualMachineNode mVirtualMachineNode;
      private Vmomi.Vm.ConfigSpec mOutputDeviceSpecs;
      /// <summary>
      /// Selection lists bound to the node combo boxes. The same instances are cleared and refilled
      /// on every rebuild, so bindings made earlier see the new contents.
      /// </summary>
      private SimpleSingleSelection mScsiVirtualNodes = new SimpleSingleSelection(typeof(object));
      private SimpleSingleSelection mIdeVirtualNodes = new SimpleSingleSelection(typeof(object));
      private BusNodeManager mScsiBusManager;
      private BusNodeManager mIdeBusManager;

      /// <summary>
      /// Start as empty arrays so the getters still work when there is no config target.
      /// </summary>
      private Vmomi.Vm.DatastoreInfoArray mDatastoreInfoArray = new Vmomi.Vm.DatastoreInfoArray();
      private Vmomi.Datastore.SummaryArray mDatastoreSummaryArray = new Vmomi.Datastore.SummaryArray();
      /// <summary>
      /// Cached result of DefaultDatastore. A null or empty value makes the next read compute it
      /// again.
      /// </summary>
      private string mDefaultDatastore;

      private VirtualContext()
      {
      }

      /// <summary>
      /// Every field must be assigned before the Build calls below, because they read the bus
      /// managers and the config target from the fields.
      /// </summary>
      public VirtualContext(VirtualMachineNode vm, 
         Vmomi.Vm.ConfigSpec outSpec,
         BusNodeManager scsiBusManage,
         BusNodeManager ideBusManage,
         Vmomi.Vm.ConfigTarget configTarget,
         Vmomi.Vm.Device.VirtualDeviceOptionArray deviceOptions,
         Vmomi.Vm.ConfigOption configOptions,
         ConfigLimitChecker configLimitChecker,
         bool isHotAdd,
         int nextDeviceKey)
      {
         this.mScsiBusManager = scsiBusManage;
         this.mIdeBusManager = ideBusManage;
         this.mVirtualMachineNode = vm;
         this.mConfigTarget = configTarget;
         this.mOutputDeviceSpecs = outSpec;
         this.mIsHotAdd = isHotAdd;
         this.mDeviceOptions = deviceOptions;
         this.mConfigOptions = configOptions;
         this.mConfigLimitChecker = configLimitChecker;
         this.mDeviceKey = nextDeviceKey;

         BuildScsiVirtualNodes();
         BuildIdeVirtualNodes();

         BuildDatastoreArray();
      }

      public Vmomi.Vm.ConfigSpec OutputDeviceSpecs
      {
         get
         {
            return mOutputDeviceSpecs;
         }
      }

      public Vmomi.Vm.ConfigTarget GetConfigTarget()
      {
         return mConfigTarget;
      }

      public ConfigLimitChecker GetConfigLimitChecker()
      {
         return mConfigLimitChecker;
      }

      public BusNodeManager ScsiBusManager
      {
         get
         {
            return mScsiBusManager;
         }
      }

      public BusNodeManager IdeBusManager
      {
         get
         {
            return mIdeBusManager;
         }
      }

      public ISingleSelection GetScsiVirtualNodes()
      {
         return mScsiVirtualNodes;
      }

      /// <summary>
      /// Rebuilds the SCSI list limited to the given unit and returns the same instance that the
      /// parameterless overload returns.
      /// </summary>
      public ISingleSelection GetScsiVirtualNodes(int unit)
      {
         BuildVirtualNodes(mScsiBusManager, mScsiVirtualNodes, unit);
         return mScsiVirtualNodes;
      }

      private void BuildScsiVirtualNodes()
      {
         BuildVirtualNodes(mScsiBusManager, mScsiVirtualNodes);
      }

      /// <summary>
      /// A unit of -1 means no unit restriction; BuildVirtualNodes treats any negative unit that
      /// way.
      /// </summary>
      private void BuildVirtualNodes(BusNodeManager busManager, SimpleSingleSelection virtualNodes)
      {
         BuildVirtualNodes(busManager, virtualNodes, -1);
      }

      /// <summary>
      /// Create a list of items to be populated into virtual node selection controls.
      /// Each item is a container of a virtual device, where the device itself is
      /// optionally populated for provisioned nodes.
      /// </summary>
      /// <param name="busManager"></param>
      /// <param name="virtualNodes"></param>
      private void BuildVirtualNodes(BusNodeManager busManager, SimpleSingleSelection virtualNodes, int unit)
      {
         // With a missing manager or list, the list keeps its current items.
         if (busManager == null || virtualNodes == null)
         {
            return;
         }

         ICollection boxTagList = new ArrayList();
         // A negative unit asks for every valid node; otherwise the unit is passed on to
         // GetValidNodesList.
         if (unit < 0)
         {
            boxTagList = busManager.GetValidNodesList(true);
         }
         else
         {
            boxTagList = busManager.GetValidNodesList(true, unit);
         }

         // Clearing first stops repeated builds from adding the same node twice.
         virtualNodes.Clear();

         // Occupied nodes are still listed, but only the first free node, where CurrentDevice is
         // null, gets selected. For nodes 0:0 (occupied), 0:1 (free) and 0:2 (free), all three are
         // added and 0:1 is selected; if no node is free, no selection is made here.
         bool setSelected = true;
         BusNodeManager.BusNodeBoxTag nodeBox;
         foreach (Object nodeObj in boxTagList)
         {
            // Entries that are not BusNodeBoxTag objects are skipped and not added.
            nodeBox = nodeObj as BusNodeManager.BusNodeBoxTag;
            if (null != nodeBox)
            {
               virtualNodes.Add(nodeObj);

               if (null == nodeBox.CurrentDevice)
               {
                  if (true == setSelected)
                  {
                     virtualNodes.SelectedItem = nodeBox;
                     setSelected = false;
                  }
               }
            }
         }
      }

      public ISingleSelection GetIdeVirtualNodes()
      {
         return mIdeVirtualNodes;
      }

      private void BuildIdeVirtualNodes()
      {
         BuildVirtualNodes(mIdeBusManager, mIdeVirtualNodes);
      }


      /// <summary>
      /// When the virtual node selection control value is changed, as opposed to being
      /// presented from an existing device spec, we want to move any older device out of
      /// the way. This depends on the selected node and on the type of device involved.
      /// The CD drive and CdImage are an example of devices with such side-effects, because
      /// they must share a node, because they are for all intents and purposes "one" device.
      /// </summary>
      /// <param name="device"></param>
      /// <returns></returns>
      public bool AssignScsiNode(BusNodeManager.BusNodeBoxTag tag, Vmomi.Vm.Device.VirtualDevice device)
      {
         // The bus manager repopulates only when SetDeviceNode reports success. The SCSI selection
         // list is rebuilt only through GetScsiVirtualNodes(int).
         bool found = mScsiBusManager.SetDeviceNode(device, tag);
         if (found)
         {
            mScsiBusManager.Repopulate();
         }

         return found;
      }


      public bool AssignIdeNode(BusNodeManager.BusNodeBoxTag tag, Vmomi.Vm.Device.VirtualDevice device)
      {
         // On success the IDE selection list is also rebuilt, so the bound combo box shows the new
         // occupancy.
         bool found= mIdeBusManager.SetDeviceNode(device, tag);
         if (found)
         {
            mIdeBusManager.Repopulate();
            BuildIdeVirtualNodes();
         }

         return found;
      }

      private Vmomi.Vm.Device.VirtualDeviceOptionArray GetVirtualDeviceOptions()
      {
         return mDeviceOptions;
      }

      /// <summary>
      /// Matches on the exact runtime type, so options of a derived type are not returned. Null
      /// entries are skipped, and an empty list comes back when nothing matches.
      /// </summary>
      public ICollection GetDeviceOptions( Type deviceOptionType )
      {
         Vmomi.Vm.Device.VirtualDeviceOptionArray devOptions = GetVirtualDeviceOptions();
         ArrayList options = new ArrayList();
         Type optionType;
         bool add;

         // Lookup the index of the device option.
         foreach (Vmomi.Vm.Device.VirtualDeviceOption option in devOptions)
         {
            if (null != option)
            {
               optionType = option.GetType();
               add = ( optionType == deviceOptionType );
               if (add)
               {
                  options.Add(option);
               }
            }
         }

         return options;
      }

      /// <summary>
      /// Picks the config target collection by exact type. Any other type gives an empty list.
      /// </summary>
      public ICollection GetDeviceInfos(Type type)
      {
         ArrayList infos = new ArrayList();
         Vmomi.Vm.ConfigTarget target = GetConfigTarget();
         if (typeof(Vmomi.Vm.CdromInfo) == type)
         {
            foreach (Vmomi.Vm.CdromInfo info in target.CdRom)
            {
               infos.Add(info);
            }
         }
         else if (typeof(Vmomi.Vm.ScsiPassthroughInfo) == type)
         {
            foreach (Vmomi.Vm.ScsiPassthroughInfo info in target.ScsiPassthrough)
            {
               infos.Add(info);
            }
         }
         else if (typeof(Vmomi.Vm.PciPassthroughInfo) == type)
         {
            foreach (Vmomi.Vm.PciPassthroughInfo info in target.PciPassthrough)
            {
               infos.Add(info);
            }
         } 
         else if (typeof(Vmomi.Vm.ScsiDiskDeviceInfo) == type)
         {
            foreach (Vmomi.Vm.ScsiDiskDeviceInfo info in target.ScsiDisk)
            {
               infos.Add(info);
            }
         }
         else if (typeof(Vmomi.Vm.IdeDiskDeviceInfo) == type)
         {
            foreach (Vmomi.Vm.IdeDiskDeviceInfo info in target.IdeDisk)
            {
               infos.Add(info);
            }
         }

         return infos;
      }


      /// <summary>
      /// Obtain the next free device key.
      /// </summary>
      /// <returns></returns>
      public void AssignDeviceKey(Vmomi.Vm.Device.VirtualDevice device)
      {
         // A null device is ignored. Only a key of -1 counts as unassigned, so a device that
         // already has a key keeps it. With a counter of -5, a device keyed -1 gets -5 and the
         // counter moves to -6.
         if (device != null)
         {
            if (-1 == device.Key)
            {
               device.Key = mDeviceKey--;
            }
         }
      }

      public Vmomi.Vm.GuestOsDescriptor GetGuestOsDescriptor()
      {
         Vmomi.Vm.GuestOsDescriptor gos = null;
         // Returns null when there is no output spec; otherwise the descriptor comes from the
         // spec's GuestId.
         if (mOutputDeviceSpecs != null)
         {
            String gosId = mOutputDeviceSpecs.GuestId;
            gos = ConfigHelpers.FindGOS(gosId, mConfigOptions, true);
         }

         return gos;
      }

      public bool IsHotAdd
      {
         get 
         {
            return this.mIsHotAdd;
         }
      }

      private void BuildDatastoreArray()
      {
         // Without a config target, both arrays stay empty.
         if (mConfigTarget != null)
         {
            // The `as` cast yields null if ValueClone returns another type. GetDatastoreInfoArray
            // then returns a new empty array instead.
            mDatastoreInfoArray = ((VirtualInfrastructure.ArrayObject)mConfigTarget.Datastore).ValueClone() as Vmomi.Vm.DatastoreInfoArray;
            foreach (Vmomi.Vm.DatastoreInfo info in mConfigTarget.Datastore)
            {
               // Only datastores whose Mode is null or empty go into the summary array; the info
               // array keeps every entry.
               if (string.IsNullOrEmpty(info.Mode))
               {
                  mDatastoreSummaryArray.Append(info.Datastore);
               }
            }
         }
      }

      public Vmomi.Datastore.SummaryArray GetDatastoreSummaryArray()
      {
         // Summaries taken from the config target are used first. When there are none, the parent
         // node's DatastoreSummary is used, and that parent must be a HostSystemNode. The result
         // is null when there is no VM node or no parent.
         if (mDatastoreSummaryArray.Count != 0)
         {
            return mDatastoreSummaryArray;
         }

         if (mVirtualMachineNode != null && mVirtualMachineNode.ParentNode != null)
         {
            return (mVirtualMachineNode.ParentNode as torveTia.HostSystemNode).DatastoreSummary;
         }

         return null;
      }

      public Vmomi.Vm.DatastoreInfoArray GetDatastoreInfoArray()
      {
         // Each call returns a new ValueClone of the stored array.
         if (mDatastoreInfoArray != null)
         {
            return ((VirtualInfrastructure.ArrayObject)mDatastoreInfoArray).ValueClone() as Vmomi.Vm.DatastoreInfoArray;
         }

         return new Vmomi.Vm.DatastoreInfoArray();
      }

      /// <summary>
      /// Find the datastore info that matches the passed path. This is used to retrieve
      /// information about the storage that is available to the device on the ESX host.
      /// </summary>
      /// <param name="path"></param>
      /// <returns></returns>
      public Vmomi.Datastore.Summary LookupDatastoreSummary(string path)
      {
         // The first summary in array order whose name begins the path is returned. The result is
         // null when none matches or no summaries exist.
         Vmomi.Datastore.SummaryArray summaryArray = GetDatastoreSummaryArray();

         if (summaryArray != null)
         {
            foreach (Vmomi.Datastore.Summary ds in summaryArray)
            {
               if (IsPathInDatastore(ds, path) == true)
               {
                  return ds;
               }
            }
         }

         return null;
      }

      public Vmomi.Vm.DatastoreInfo LookupDatastoreInfo(string path)
      {
         Vmomi.Vm.DatastoreInfoArray infoArray = GetDatastoreInfoArray();

         if (infoArray != null)
         {
            foreach (Vmomi.Vm.DatastoreInfo ds in infoArray)
            {
               if (IsPathInDatastore(ds.Datastore, path) == true)
               {
                  return ds;
               }
            }
         }

         return null;
      }

      public bool IsPathInDatastore(Vmomi.Datastore.Summary summary, string path)
      {
         // A plain prefix test: a summary named "ds1" matches the path "ds1\vm\disk.vmdk".
         if (path.StartsWith(summary.Name))
         {
            return true;
         }
         return false;
      }

      /// <summary>
      /// Takes the Mode of the last datastore in the config target and, when it is set, makes sure
      /// it ends with a backslash. This needs at least one datastore.
      /// </summary>
      private string SetDefaultDatastore()
      {
         // LAST datastore will be our answer!
         string mode = (mConfigTarget.Datastore.GetElement(mConfigTarget.Datastore.Count - 1) as Vmomi.Vm.DatastoreInfo).Mode;
         // For example, a mode of "abc" becomes "abc\", while a null mode stays null.
         if (mode != null && !mode.EndsWith("\\")) {
            mode += "\\";
         }

         return mode;
      }

      public string DefaultDatastore
      {
         get 
         {
            // Computed on first read and again on any read while the value is null or empty, so
            // setting it to empty forces a recompute.
            if (mDefaultDatastore == null || mDefaultDatastore == String.Empty)
            {
               mDefaultDatastore = SetDefaultDatastore();
            }
            return mDefaultDatastore;
         }
         set
         {
            mDefaultDatastore = value;
         }
      }

      public ICollection GetNetworks()
      {
         ArrayList networkList = new ArrayList();
         // Returns an empty list when there is no config target.
         if ( mConfigTarget != null )
         {
            foreach (Vmomi.Vm.NetworkInfo info in mConfigTarget.Network)
            {
               networkList.Add(info.Network);
            }
         }

         return networkList;
      }
   }
}
