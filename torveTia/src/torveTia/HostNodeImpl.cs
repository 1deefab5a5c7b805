/*
 * Represents one host in the inventory tree as a node whose children are its virtual machines. The
 * static FIELDS table binds each host property path to a private field through getter and setter
 * lambdas. GetNodePropSpec turns that table into a property spec, and GetRefreshSpec combines it
 * with the VM spec so one filter fetches the host and every VM reached through its Vm property.
 * The public properties read or derive from those private fields, so they hold default values
 * until a FIELDS setter stores data.
 */
using System;
using Xhm = Dorsalix;
using VirtualInfrastructure;
using VmomiSupport;
using MetaTypes = VmomiSupport.MetaTypes;

using VirtualInfrastructure.Utils;

namespace torveTia
{
   internal class HostNodeImpl : InventoryNodeBase, HostSystemNode
   {
      public HostNodeImpl(InventoryDataImpl owner, InventoryNodeBase parent,
                          Xhm.HostSystem host)
         : base(owner, parent, host)
      {
      }

      /// <summary>
      /// Only virtual machine objects count as direct children; every other type returns false.
      /// </summary>
      protected override bool IsDirectChild(ManagedObject managedObject)
      {
         return managedObject is Xhm.VirtualMachine;
      }

      /// <summary>
      /// The cast assumes IsDirectChild already accepted the object; passing a non-VM object throws
      /// InvalidCastException.
      /// </summary>
      protected override InventoryNodeBase CreateChildNode(
         ManagedObject managedObject
      )
      {
         return new VMNodeImpl(this.Inventory, this, ((Xhm.VirtualMachine) (managedObject)));
      }

      protected override InventoryFld[] NodeFields
      {
         get { return (FIELDS); }
      }

      protected override Vmomi.Core.PropertyCollector.FilterSpec GetRefreshSpec()
      {
         Vmomi.Core.PropertyCollector.FilterSpec filterSpec = 
            Vmomi.Core.PropertyCollector.FilterSpec.NewInstance();
         // Host property specs go in first, then VM ones, so a single filter returns the fields
         // for both node kinds.
         filterSpec.PropSet.Append(GetNodePropSpec());
         filterSpec.PropSet.Append(VMNodeImpl.GetNodePropSpec());

         Vmomi.Core.PropertyCollector.ObjectSpec objectSpec =
            Vmomi.Core.PropertyCollector.ObjectSpec.NewInstance();
         // Skip is left unset so the host itself is reported; the traversal then follows its Vm
         // property to each of its virtual machines.
         objectSpec.Obj = ManagedObject;
         objectSpec.SelectSet.Append(PropertyCollectorOps.ToTraversalSpec(
            MetaTypes.Dorsalix.HostSystem.PropertyPath.Vm
         ));
        
         filterSpec.ObjectSet.Append(objectSpec);
         return filterSpec;
      }

      protected override PropertyPath VirtualChildPath
      {
         get { return (MetaTypes.Dorsalix.HostSystem.PropertyPath.Vm); }
      }

      /// <summary>
      /// Shared by all instances: each entry names a host property path plus lambdas that read or
      /// write the matching field on whichever node is passed in.
      /// </summary>
      private static readonly InventoryFld[] FIELDS =
      {
         new InventoryObjFld<HostNodeImpl, Vmomi.HostSystem.ConnectionState>(
            MetaTypes.Dorsalix.HostSystem.PropertyPath.Runtime.ConnectionState,
            node => node._connectionState,
            (node, val) => node._connectionState = val),

         new InventoryObjFld<HostNodeImpl, Vmomi.Host.Summary>(
            MetaTypes.Dorsalix.HostSystem.PropertyPath.Summary,
            node => node._summary,
            (node, val) => node._summary = val),
         
         new InventoryObjFld<HostNodeImpl, Vmomi.Datastore.SummaryArray>(
            MetaTypes.Dorsalix.HostSystem.PropertyPath.DatastoreSummary,
            node => node._datastoreSummary,
            (node, val) => node._datastoreSummary = val),
         
         new InventoryObjFld<HostNodeImpl, Vmomi.Host.HardwareInfo>(
            MetaTypes.Dorsalix.HostSystem.PropertyPath.Hardware,
            node => node._hardware,
            (node, val) => node._hardware = val),
         
         new InventoryObjFld<HostNodeImpl, Xhm.HostSystem.TermServiceState>(
            MetaTypes.Dorsalix.HostSystem.PropertyPath.TsState,
            node => node._tsState,
            (node, val) => node._tsState = val),

         new InventoryObjFld<HostNodeImpl, bool>(
            MetaTypes.Dorsalix.HostSystem.PropertyPath.HasVmConnect,
            node => node._isVmConnectInstalled,
            (node, val) => node._isVmConnectInstalled = val),

         new InventoryObjFld<HostNodeImpl, Vmomi.Host.NetworkSystem>(
            MetaTypes.Dorsalix.HostSystem.PropertyPath.NetworkSystem,
            node => node._networkSystem,
            (node, val) => node._networkSystem = val)
      };

      /// <summary>
      /// Static so RootNodeImpl can add host properties to its own refresh spec without needing an
      /// instance.
      /// </summary>
      public static Vmomi.Core.PropertyCollector.PropertySpec GetNodePropSpec()
      {
         return (InventoryNodeBase.InventoryFld2PropSpec(FIELDS));
      }

      /// <summary>
      /// Explicit interface member that narrows the base ManagedObject to HostSystem; the cast
      /// holds because the constructor only accepts a HostSystem.
      /// </summary>
      Xhm.HostSystem HostSystemNode.ManagedObject
      {
         get { return ((Xhm.HostSystem) this.ManagedObject); }
      }

      public Vmomi.HostSystem.ConnectionState ConnectionState
      {
         get { return (_connectionState); }
      }

      public Vmomi.Host.Summary Summary
      {
         get { return (_summary); }
      }

      /// <summary>
      /// Never returns null: a missing summary, a missing config, or a null or empty name all yield
      /// the empty string.
      /// </summary>
      public string HostName
      {
         get { 
            return (_summary != null && _summary.Config != null &&
                  !String.IsNullOrEmpty(_summary.Config.Name)
                   ? _summary.Config.Name : "");
         }
      }

      /// <summary>
      /// Unlike HostName, this returns null rather than a fallback when the summary or its config
      /// is missing.
      /// </summary>
      public Vmomi.AboutInfo ProductInfo
      {
         get {
            return (_summary != null && _summary.Config != null 
                    ? _summary.Config.Product : (Vmomi.AboutInfo) null);
         }
      }

      public Vmomi.Datastore.SummaryArray DatastoreSummary
      {
         get { return (_datastoreSummary); }
      }

      public Vmomi.Host.HardwareInfo Hardware
      {
         get { return _hardware; }
      }

      public Xhm.HostSystem.TermServiceState TsState
      {
         get { return _tsState; }
      }

      /// <summary>
      /// True only for the Running and Stopped states; every other terminal service state gives
      /// false.
      /// </summary>
      public bool IsOpenConsoleEnabled
      {
         get {
            return (TsState == Xhm.HostSystem.TermServiceState.Running ||
                    TsState == Xhm.HostSystem.TermServiceState.Stopped);
         }
      }

      public bool IsVmConnectInstalled
      {
         get { return _isVmConnectInstalled; }
      }

      public Vmomi.Host.NetworkSystem NetworkSystem
      {
         get { return _networkSystem; }
      }

      /// <summary>
      /// Written only through the FIELDS setters; until then the enum and bool keep their defaults
      /// and the references are null.
      /// </summary>
      private Vmomi.HostSystem.ConnectionState _connectionState;
      private Vmomi.Host.Summary _summary;
      private Vmomi.Datastore.SummaryArray _datastoreSummary;
      private Vmomi.Host.HardwareInfo _hardware;
      private Xhm.HostSystem.TermServiceState _tsState;
      private bool _isVmConnectInstalled;
      private Vmomi.Host.NetworkSystem _networkSystem;
   }
}
