/*
 * Represents the top of the inventory tree for one server: its name is the address taken from the
 * server URL, and its direct children are hosts. GetRefreshSpec builds one filter that carries
 * root, host and VM property specs. That filter starts from the host folder, the VM folder and the
 * extension service instance, so a single refresh covers every node kind.
 */
using VmomiSupport;
using MetaTypes = VmomiSupport.MetaTypes;
using Xhm = Dorsalix;

using VirtualInfrastructure;
using VirtualInfrastructure.Utils;

namespace torveTia
{
   internal class RootNodeImpl : InventoryNodeBase, RootNode
   {
      /// <summary>
      /// Passes a null parent because the root node has none.
      /// </summary>
      public RootNodeImpl(InventoryDataImpl owner, 
                          Xhm.ServiceInstance service)
         : base(owner, null, service)
      {
         string serverUrl = Inventory.Service.VCServerUrl;
         Name = Util.UrlToAddress(serverUrl);
      }

      protected override bool IsDirectChild(ManagedObject managedObject)
      {
         // Only HostSystem objects become direct children, and CreateChildNode casts on that
         // assumption.
         return managedObject is Xhm.HostSystem;
      }

      protected override InventoryNodeBase
      CreateChildNode(ManagedObject managedObject)
      {
         return new HostNodeImpl(this.Inventory, this, 
                                 (Xhm.HostSystem) managedObject);
      }

      protected override InventoryFld[] NodeFields
      {
         get { return (FIELDS); }
      }

      protected override Vmomi.Core.PropertyCollector.FilterSpec GetRefreshSpec()
      {
         Vmomi.Core.PropertyCollector.FilterSpec filterSpec =
            Vmomi.Core.PropertyCollector.FilterSpec.NewInstance();
         // Host and VM specs are included so that objects reached through the folders bring back
         // the fields their child nodes need.
         filterSpec.PropSet.Append(GetNodePropSpec());
         filterSpec.PropSet.Append(HostNodeImpl.GetNodePropSpec());
         filterSpec.PropSet.Append(VMNodeImpl.GetNodePropSpec());

         Vmomi.Core.PropertyCollector.ObjectSpec hostFolderSpec =
            Vmomi.Core.PropertyCollector.ObjectSpec.NewInstance();
         hostFolderSpec.Obj = Inventory.Service.HostFolder;
         // Skip keeps the folder's own properties out of the result; only entities reached through
         // its ChildEntity traversal are reported.
         hostFolderSpec.Skip = true;
         hostFolderSpec.SelectSet.Append(PropertyCollectorOps.ToTraversalSpec(
            MetaTypes.Dorsalix.Folder.PropertyPath.ChildEntity
         ));
         filterSpec.ObjectSet.Append(hostFolderSpec);
         
         Vmomi.Core.PropertyCollector.ObjectSpec vmFolderSpec =
            Vmomi.Core.PropertyCollector.ObjectSpec.NewInstance();
         vmFolderSpec.Obj = Inventory.Service.VmFolder;
         vmFolderSpec.Skip = true;
         vmFolderSpec.SelectSet.Append(PropertyCollectorOps.ToTraversalSpec(
            MetaTypes.Dorsalix.Folder.PropertyPath.ChildEntity
         ));
         filterSpec.ObjectSet.Append(vmFolderSpec);

         Vmomi.Core.PropertyCollector.ObjectSpec extensionSISpec =
            Vmomi.Core.PropertyCollector.ObjectSpec.NewInstance();
         // With no Skip and no traversal, this object's own properties from the property set are
         // reported, and nothing beyond it.
         extensionSISpec.Obj = Inventory.Service.ExtensionSI;
         filterSpec.ObjectSet.Append(extensionSISpec);

         return filterSpec;
      }

      protected override PropertyPath VirtualChildPath
      {
         get { return (MetaTypes.Dorsalix.ServiceInstance.PropertyPath.Content.Hosts); }
      }

      /// <summary>
      /// The single entry stores the server's product information in _productInfo, which
      /// ProductInfo returns and which stays null until set.
      /// </summary>
      private static readonly InventoryFld[] FIELDS =
      {
         new InventoryObjFld<RootNodeImpl, Vmomi.AboutInfo>(
            MetaTypes.Dorsalix.ServiceInstance.PropertyPath.Content.About,
            node => node._productInfo,
            (node, val) => node._productInfo = val)
      };

      public static Vmomi.Core.PropertyCollector.PropertySpec GetNodePropSpec()
      {
         return (InventoryNodeBase.InventoryFld2PropSpec(FIELDS));
      }

      Xhm.ServiceInstance RootNode.ManagedObject
      {
         get { return ((Xhm.ServiceInstance) ManagedObject); }
      }

      public Vmomi.AboutInfo ProductInfo
      {
         get { return (_productInfo); }
      }

      private Vmomi.AboutInfo _productInfo;
   }
}
