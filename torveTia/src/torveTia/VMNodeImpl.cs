/*
 * Inventory node for a virtual machine with no children. It maps power state, network summary, VM
 * summary and datastore summary onto fields and refreshes only its own managed object. It also
 * reports console availability from its parent host node.
 */
using System;

using VirtualInfrastructure;

using Dorsalix;

using Vmomi;
using Vmomi.Core;

namespace torveTia
{
    internal class VMNodeImpl : InventoryNodeBase, VirtualMachineNode
    {
        /// <summary>
        /// The same table supplies the requested paths through GetNodePropSpec and the stored
        /// values, so one new entry both retrieves and stores a property.
        /// </summary>
        private static readonly InventoryFld[] FIELDS = new InventoryFld[]
        {
            new InventoryObjFld<VMNodeImpl, Vmomi.VirtualMachine.PowerState>(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Runtime.PowerState, 
                node => node._powerState, (node, val) => node._powerState = val
            ),
            new InventoryObjFld<VMNodeImpl, Vmomi.Network.SummaryArray>(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.NetworkSummary, 
                node => node._network, (node, val) => node._network = val
            ),
            new InventoryObjFld<VMNodeImpl, Vmomi.Vm.Summary>(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.Summary,
                node => node._vmSummary, (node, val) => node._vmSummary = val
            ),
            new InventoryObjFld<VMNodeImpl, Vmomi.Datastore.SummaryArray>(VmomiSupport.MetaTypes.Dorsalix.VirtualMachine.PropertyPath.DatastoreSummary,
                node => node._vmDatastoreSummary, (node, val) => node._vmDatastoreSummary = val
            ),
        };

        public VMNodeImpl(InventoryDataImpl owner, InventoryNodeBase parent, Dorsalix.VirtualMachine vm)
            : base(owner, parent, vm) { }

        /// <summary>
        /// Reached only if a refresh of this node returns an object no registered node owns; it
        /// throws InvalidOperationException.
        /// </summary>
        protected override bool IsDirectChild(ManagedObject managedObject)
        {
            throw new InvalidOperationException();
        }

        protected override InventoryNodeBase CreateChildNode(ManagedObject managedObject)
        {
            throw new InvalidOperationException();
        }

        protected override InventoryFld[] NodeFields
        {
            get { return FIELDS; }
        }

        /// <summary>
        /// The object spec names only this VM and sets no selection spec. The base refresh appends
        /// the common name and parent spec.
        /// </summary>
        protected override Vmomi.Core.PropertyCollector.FilterSpec GetRefreshSpec()
        {
            PropertyCollector.FilterSpec fs = PropertyCollector.FilterSpec.NewInstance();
            fs.PropSet.Append(GetNodePropSpec());

            PropertyCollector.ObjectSpec os = PropertyCollector.ObjectSpec.NewInstance();
            os.Obj = ManagedObject;

            fs.ObjectSet.Append(os);

            return fs;
        }

        public static PropertyCollector.PropertySpec GetNodePropSpec()
        {
            return InventoryFld2PropSpec(FIELDS);
        }

        /// <summary>
        /// The cast holds because the constructor accepts only a Dorsalix.VirtualMachine.
        /// </summary>
        Dorsalix.VirtualMachine VirtualMachineNode.ManagedObject
        {
            get { return (Dorsalix.VirtualMachine) base.ManagedObject; }
        }

        /*
         * VI Fields
         */
        private Vmomi.VirtualMachine.PowerState _powerState;
        public Vmomi.VirtualMachine.PowerState PowerState { get { return _powerState; } }

        private Vmomi.Network.SummaryArray _network;
        public Vmomi.Network.SummaryArray Network { get { return _network; } }

        private Vmomi.Vm.Summary _vmSummary;
        public Vmomi.Vm.Summary VmSummary { get { return _vmSummary; } }

        private Vmomi.Datastore.SummaryArray _vmDatastoreSummary;
        public Vmomi.Datastore.SummaryArray VmDatastoreSummary { get { return _vmDatastoreSummary; } }

        /// <summary>
        /// The parent must be a HostSystemNode, or the cast throws. The result is true only when
        /// the VM connect component is installed and the terminal service state is Running or
        /// Stopped.
        /// </summary>
        public bool IsOpenConsoleEnabled
        {
            get
            {
                HostSystemNode parent = (HostSystemNode) ParentNode;

                Dorsalix.HostSystem.TermServiceState tsState = parent.TsState;

                return (parent.IsVmConnectInstalled &&
                        (tsState == Dorsalix.HostSystem.TermServiceState.Running || tsState == Dorsalix.HostSystem.TermServiceState.Stopped));
            }
        }
    }


} // torveTia
