/*
 * Shared base for wizard device builders whose device attaches to a SCSI or IDE virtual bus node.
 * The chosen bus is held in a switch binding, and the node lists and node assignment come from the
 * virtual context. When a device spec is created, its device is attached to the selected node of
 * the chosen bus. If that fails, an error dialog is shown and the spec is taken back out of the
 * output device changes.
 */
using System;
using System.Collections;

using Device = Vmomi.Vm.Device;

using CBindings = VpxClient.Common.ControlBinding;

namespace pellaZa.VMConfig.HWzInternals
{

	/// <summary>
	/// Base class for devices that attach to a virtual bus i.e. those that
	/// can have SCSI or IDE nodes
	/// </summary>
	internal abstract class BusDeviceBuilder : VirtualDeviceBuilder
	{
		/// <summary>
		/// Values are cast to and from the bus switch's integer choice, so each value must match
		/// the choice index used by the bound control.
		/// </summary>
		public enum Buses
		{
			None	= 0,
			SCSI	= 1,
			IDE		= 2
		}

		public bool ScsiSupported
		{
			get { return mScsiSupported;}
		}

		public bool IdeSupported
		{
			get { return mIdeSupported;}
		}

		public bool NodeAvailableSCSI{
			get { return mNodeAvailableSCSI;}
		}

		public bool NodeAvailableIDE{
			get { return mNodeAvailableIDE;}
		}

		public BusDeviceBuilder()
		{
		}

        public Buses Bus
        {
            get { return (Buses)mBusSwitch.GetChoice(); }
            set { mBusSwitch.SetChoice((int)value); }
        }

		public CBindings.IEnum BusSwitch
		{
			get { return mBusSwitch;}
		}

		/// <summary>
		/// Refreshes the node-availability flags from the context's bus managers. A null manager,
		/// or a context of another type, leaves its flag at its previous value, which is false
		/// until first set.
		/// </summary>
		public void CheckNodeAvailability()
		{
			VirtualContext vc = VirtualContext as VirtualContext;
			if (vc != null)
			{
				if (vc.IdeBusManager != null)
				{
					mNodeAvailableIDE = vc.IdeBusManager.NodeAvailable();
				}

				if (vc.ScsiBusManager != null)
				{
					mNodeAvailableSCSI = vc.ScsiBusManager.NodeAvailable(false);
				}
			}
		}

		/// <summary>
		/// Return the devices of the output device specs whose operation is not an add
		/// </summary>
		/// <param name="deviceType"> A Type that subclass VirtualDevice</param>
		/// <returns>A collection of VirtualDevices</returns>
		public ICollection GetVirtualDevices(Type deviceType)
		{
            ArrayList byDeviceType = new ArrayList();

			foreach (Device.VirtualDeviceSpec spec in
                (VirtualInfrastructure.ArrayObject)VirtualContext.OutputDeviceSpecs.DeviceChange)
			{
                int opAdd = (int)Device.VirtualDeviceSpec.Operation.add;
                Device.VirtualDeviceSpec.Operation? op = spec.Operation_;

				// A spec with no operation set is kept too, because HasValue is false and so the
				// second test passes whatever the first gives.
				if (opAdd != (int)op.GetValueOrDefault() || !op.HasValue)
					byDeviceType.Add(spec.Device);
			}

			return byDeviceType;
		}

        public CBindings.ISingleSelection GetScsiVirtualNodes()
        {
            return VirtualContext.GetScsiVirtualNodes();
        }

        public CBindings.ISingleSelection GetScsiVirtualNodes(int iUnit)
        {
            return VirtualContext.GetScsiVirtualNodes(iUnit);
        }

        public CBindings.ISingleSelection GetIdeVirtualNodes()
        {
            return VirtualContext.GetIdeVirtualNodes();
        }

        /// <summary>
        /// Gives the item selected in the node list of the current bus, or null when the bus is
        /// None.
        /// </summary>
        public object SelectedVirtualNode
        {
            get
            {
                object selected = null;

                switch (Bus)
                {
                    case Buses.SCSI:
                        selected = VirtualContext.GetScsiVirtualNodes().SelectedItem;
                        break;
                    case Buses.IDE:
                        selected = VirtualContext.GetIdeVirtualNodes().SelectedItem;
                        break;
                    default:
                        selected = null;
                        break;
                }

                return selected;
            }
        }

        /// <summary>
        /// Returns false when no bus is chosen, so CreateDeviceSpec treats a None bus as a failed
        /// attachment.
        /// </summary>
        protected bool AttachDeviceToBusSlot(Device.VirtualDevice device)
        {
            bool attached = false;

            switch (Bus)
            {
                case Buses.SCSI:
                    attached = AttachToScsiNode(device);
                    break;
                case Buses.IDE:
                    attached = AttachToIdeNode(device);
                    break;
            }

            return attached;
        }

        private bool AttachToScsiNode(Device.VirtualDevice device)
        {
            object item = GetScsiVirtualNodes().SelectedItem;
            // The as-cast gives null when the selected item is not a node tag, and that value goes
            // to AssignScsiNode unchanged.
            BusNodeManager.BusNodeBoxTag node = item as BusNodeManager.BusNodeBoxTag;

            bool attached = VirtualContext.AssignScsiNode(node, device);
            return attached;
        }

        private bool AttachToIdeNode(Device.VirtualDevice device)
        {
            bool attached = VirtualContext.AssignIdeNode(GetIdeVirtualNodes().SelectedItem as BusNodeManager.BusNodeBoxTag, device);
            return attached;
        }

        /// <summary>
        /// Builds the spec through the base, then binds its device to the selected bus node. For
        /// example, with Bus None, AttachDeviceToBusSlot returns false, so the user sees the bus
        /// error, the spec is removed from the output device changes and null is returned.
        /// </summary>
        override protected Device.VirtualDeviceSpec CreateDeviceSpec()
        {
            Device.VirtualDeviceSpec spec = base.CreateDeviceSpec();

            if (spec != null)
            {
                if (!AttachDeviceToBusSlot(spec.Device))
                {
                    string deviceBus = PluginResource.HWzInternals_BusDeviceBuilder_DeviceBus;
                    string addNewHW = PluginResource.HWzInternals_BusDeviceBuilder_AddNewHardware;

                    VpxClientCommon.Util.Dialogs.ShowError(deviceBus, addNewHW);

                    VirtualContext.OutputDeviceSpecs.DeviceChange.Remove(spec);

                    return null;
                }
            }

            return spec;
        }

		/// <summary>
		/// Returns false, with the node's text in device, when the selected node already holds a
		/// device. A null selection, or one that is not a node tag, passes with device left empty.
		/// </summary>
		public bool ValidateVirtualNode(object selectedNode, out string device)
		{
            device= string.Empty;
            BusNodeManager.BusNodeBoxTag busNode = selectedNode as BusNodeManager.BusNodeBoxTag;
            if (busNode != null && busNode.CurrentDevice != null)
			{
                device = busNode.ToString();
				return false;
			}
			return true;
		}

		protected bool mScsiSupported;
		protected bool mIdeSupported;
        protected bool mNodeAvailableSCSI;
        protected bool mNodeAvailableIDE;

        /// <summary>
        /// Holds the bus choice that Bus reads and writes and that BusSwitch exposes for binding to
        /// controls.
        /// </summary>
        CBindings.IEnum mBusSwitch = new CBindings.IEnumImpl(0);
	}

}
