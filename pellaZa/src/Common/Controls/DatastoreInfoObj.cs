/*
 * Collects, for one host, each datastore's capability, summary and host mount details through a
 * single property-collector query, either blocking or with a callback. GetPCSpec builds the query,
 * which starts at the host and walks to its datastores and to its storage system. PCResult2DSInfo
 * turns the returned object contents into DatastoreInfoObj items, then swaps each item's bare
 * mount info for the storage system's full mount entry with the same path. The instance properties
 * derive display values from the three public fields and fall back to defaults when a field is
 * null, so a partly filled item can still be read.
 */
using System;
using System.Collections.Generic;
using VI = VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using System.Globalization;

namespace pellaZa.Common.Controls
{
   
   internal class DatastoreInfoObj
   {
      /// <summary>
      /// Property-path roots that GetPCSpec uses to name datastore, host and storage-system
      /// properties in the query.
      /// </summary>
      private static readonly VmomiSupport.MetaTypes.Vmomi.Datastore pc = VmomiSupport.MetaTypes.Vmomi.Datastore.PropertyPath;
      private static readonly VmomiSupport.MetaTypes.Vmomi.HostSystem hs = VmomiSupport.MetaTypes.Vmomi.HostSystem.PropertyPath;
      private static readonly VmomiSupport.MetaTypes.Vmomi.Host.StorageSystem ss = VmomiSupport.MetaTypes.Vmomi.Host.StorageSystem.PropertyPath;
      /// <summary>
      /// Filled by PCResult2DSInfo; any of the three may stay null when the query returned no
      /// matching property.
      /// </summary>
      public Vmomi.Datastore.Capability Capability;
      public Vmomi.Datastore.Summary Summary;
      public Vmomi.Host.FileSystemMountInfo FSInfo;

      /// <summary>
      /// True when no mount information is known for this host; IsReadOnly then reports false and
      /// IsAccessible reports true.
      /// </summary>
      private bool NoHostMountInfo
      {
         get { return (FSInfo == null || FSInfo.MountInfo == null); }
      }

      public Vmomi.Datastore Datastore
      {
         get { return Summary == null ? null : Summary.Datastore; }
      }
      public string Name
      {
         get { return Summary == null ? null : Summary.Name; }
      }
      public bool IsReadOnly
      {
         get
         {
            // Compares the server's access-mode string, ignoring case, with the server name of the
            // readOnly value.
            return !NoHostMountInfo && TypeOps.ServerGivenEnumName(
                  Vmomi.Host.MountInfo.AccessMode.readOnly).Equals(FSInfo.MountInfo.AccessMode_, StringComparison.OrdinalIgnoreCase);
         }
      }
      public bool IsAccessible
      {
         get
         {
            if (!NoHostMountInfo)
               return FSInfo.MountInfo.Accessible ?? true;
            return true;
         }
      }
      public long ProvisionedSpace
      {
         // Used space plus uncommitted space: capacity 100, free 40 and uncommitted 10 give 70,
         // and with no uncommitted value the result is 60. A null summary gives 0.
         get { return Summary == null ? 0 : Summary.Capacity - Summary.FreeSpace + (Summary.Uncommitted ?? 0); }
      }
      public string FileSystemType
      {
         get
         {
            if (FSInfo == null || FSInfo.Volume == null)
            {
               return "";
            }
            string type = FSInfo.Volume.Type;
            // Only VmfsVolume entries get their major version appended, so type "X" with major
            // version 3 becomes "X3".
            if (FSInfo.Volume is Vmomi.Host.VmfsVolume)
            {
               type += ((Vmomi.Host.VmfsVolume)FSInfo.Volume).MajorVersion.ToString(CultureInfo.InvariantCulture);
            }
            return type;
         }
      }
      public Vmomi.Host.FileSystemMountInfo.VStorageSupportStatus VStorageSupport
      {
         get
         {
            // No mount entry at all reads as unsupported, an empty status string reads as stub,
            // and a name the enum lookup does not recognize reads as unsupported.
            if (FSInfo == null)
               return Vmomi.Host.FileSystemMountInfo.VStorageSupportStatus.unsupported;
            if (String.IsNullOrEmpty(FSInfo.VStorageSupport))
               return Vmomi.Host.FileSystemMountInfo.VStorageSupportStatus.stub;
            var res = TypeOps.ValueForServiceGivenEnumName(
               typeof(Vmomi.Host.FileSystemMountInfo.VStorageSupportStatus), FSInfo.VStorageSupport);
            if (res == null)
               return Vmomi.Host.FileSystemMountInfo.VStorageSupportStatus.unsupported;
            return (Vmomi.Host.FileSystemMountInfo.VStorageSupportStatus)res;
         }

      }

      #region Static Methods

      /// <summary>
      /// Blocking variant: runs the query on the property collector of the host's service and
      /// converts the result on the calling thread.
      /// </summary>
      public static List<DatastoreInfoObj> GetDSInfo(Vmomi.HostSystem hostSystem)
      {
         var filterSpecArray = GetPCSpec(hostSystem);
         Vmomi.Core.PropertyCollector propertyCollector = hostSystem.Service.UpdatesManager.PropertyCollector;
         Vmomi.Core.PropertyCollector.ObjectContentArray result = propertyCollector.RetrieveContents(filterSpecArray);
         return PCResult2DSInfo(result);
      }

      /// <summary>
      /// Asynchronous variant: the callback receives either an error, wrapping the invocation fault
      /// or a conversion exception, or the list together with hostSystem through
      /// AsyncCallbackData.Result.
      /// </summary>
      public static void GetDSInfo(Vmomi.HostSystem hostSystem, AsyncCallbackHandler<List<DatastoreInfoObj>> callback)
      {
         var filterSpecArray = GetPCSpec(hostSystem);
         Vmomi.Core.PropertyCollector propertyCollector = hostSystem.Service.UpdatesManager.PropertyCollector;
         propertyCollector.RetrieveContents(
            filterSpecArray,
            delegate(VI.MethodInvocation mi)
            {
               try
               {
                  // Exceptions thrown while building the result are passed to the callback as an
                  // error; exceptions thrown inside the callback are only traced.
                  if (mi.Error != null)
                  {
                     callback(AsyncCallbackData.Error<List<DatastoreInfoObj>>(mi.Error));
                  }
                  else
                  {
                     List<DatastoreInfoObj> dsInfo;
                     try
                     {
                        Vmomi.Core.PropertyCollector.ObjectContentArray result = (Vmomi.Core.PropertyCollector.ObjectContentArray)mi.ReturnValue;
                        dsInfo = PCResult2DSInfo(result);
                     }
                     catch (Exception ex)
                     {
                        callback(AsyncCallbackData.Error<List<DatastoreInfoObj>>(ex));
                        return;
                     }
                     callback(AsyncCallbackData.Result(dsInfo, hostSystem));
                  }
               }
               catch (Exception e)
               {
                  VpxClientCommon.VpxDebug.Log.Trace(e);
               }
            }
         );
      }

      private static Vmomi.Core.PropertyCollector.FilterSpecArray GetPCSpec(Vmomi.HostSystem hostSystem)
      {
         // The HostMount key selects, within each datastore's host list, the entry for this host,
         // so only that host's mount info is fetched.
         Vmomi.Datastore.HostMount hostMount = new Vmomi.Datastore.HostMount();
         hostMount.Key = hostSystem;
         var propertySpecs = PropertyCollectorOps.ToPropertySpec(
            pc.Host[hostMount].MountInfo,
            pc.Capability_,
            pc.Summary_);
         // The storage system's volume mount list holds full FileSystemMountInfo entries,
         // including Volume and VStorageSupport, which PCResult2DSInfo later matches to datastores
         // by path.
         var propertySpec2 = PropertyCollectorOps.ToPropertySpec(ss.FileSystemVolumeInfo.MountInfo);
         var objectSpec = Vmomi.Core.PropertyCollector.ObjectSpec.NewInstance();
         objectSpec.Obj = hostSystem;
         // Traversals from the host to its datastores and to its storage system, so both kinds of
         // object come back in the result.
         objectSpec.SelectSet.Append(
            PropertyCollectorOps.ToTraversalSpec(hs.Datastore));
         objectSpec.SelectSet.Append(
            PropertyCollectorOps.ToTraversalSpec(hs.ConfigManager.StorageSystem));
         var filterSpec = Vmomi.Core.PropertyCollector.FilterSpec.NewInstance();
         filterSpec.ObjectSet.Append(objectSpec);
         filterSpec.PropSet.Append(propertySpecs);
         filterSpec.PropSet.Append(propertySpec2);
         var filterSpecArray = new Vmomi.Core.PropertyCollector.FilterSpecArray();
         filterSpecArray.Append(filterSpec);
         return filterSpecArray;
      }
      /// <summary>
      /// Convers the query result to a list of DSInfo object
      /// </summary>
      private static List<DatastoreInfoObj> PCResult2DSInfo(Vmomi.Core.PropertyCollector.ObjectContentArray result)
      {
         // Holds the storage system's mount list; if more than one such property is seen, the last
         // one wins.
         Vmomi.Host.FileSystemMountInfoArray fsInfos = null;
         var dsInfoList = new List<DatastoreInfoObj>();
         foreach (Vmomi.Core.PropertyCollector.ObjectContent oc in result)
         {
            if (oc.Obj is Vmomi.Datastore)
            {
               var dsInfo = new DatastoreInfoObj();
               dsInfoList.Add(dsInfo);
               foreach (Vmomi.DynamicProperty dp in oc.PropSet)
               {
                  if (dp.Val is Vmomi.Datastore.Capability)
                     dsInfo.Capability = (Vmomi.Datastore.Capability)dp.Val;
                  else if (dp.Val is Vmomi.Datastore.Summary)
                     dsInfo.Summary = (Vmomi.Datastore.Summary)dp.Val;
                  else if (dp.Val is Vmomi.Host.MountInfo)
                  {
                     // Wraps the bare mount info so the item has a FileSystemMountInfo even if no
                     // path match is found later.
                     Vmomi.Host.FileSystemMountInfo f = new Vmomi.Host.FileSystemMountInfo();
                     f.MountInfo = (Vmomi.Host.MountInfo)dp.Val;
                     dsInfo.FSInfo = f;
                  }
               }
            }
            else if (oc.Obj is Vmomi.Host.StorageSystem)
            {
               foreach (Vmomi.DynamicProperty dp in oc.PropSet)
               {
                  if (dp.Val is Vmomi.Host.FileSystemMountInfoArray)
                  {
                     fsInfos = (Vmomi.Host.FileSystemMountInfoArray)dp.Val;
                  }
               }
            }
         }
         // Matching runs after the first pass because the storage system entry may come before or
         // after the datastore entries.
         foreach (DatastoreInfoObj milo in dsInfoList)
         {
            if (milo.FSInfo != null && fsInfos != null)
            {
               // fsInfos stays null when the result has no storage system entry, and matching is
               // then skipped.
               foreach (Vmomi.Host.FileSystemMountInfo fsi in fsInfos)
               {
                  // Paths are compared with ordinal string equality, and the first entry with the
                  // same mount path replaces the wrapper.
                  if (fsi.MountInfo != null && fsi.MountInfo.Path == milo.FSInfo.MountInfo.Path)
                  {
                     milo.FSInfo = fsi;
                     break;
                  }
               }
            }
         }
         return dsInfoList;
      }
      #endregion
   }
}
