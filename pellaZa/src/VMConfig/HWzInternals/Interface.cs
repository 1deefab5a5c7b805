/*
 * Declares the contracts behind a wizard's device pages. A context interface answers questions
 * about the virtual machine: its SCSI and IDE bus nodes, datastores, networks, guest OS and config
 * limits. Device builders produce a VirtualDeviceSpec. Summary builders write caption and text
 * pairs through an ISummaryWriter. Page groups, device builders and summary builders are handed
 * their collaborators through the Attach methods of the Init interfaces.
 */
namespace pellaZa.VMConfig.HWzInternals {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using VpxClientCommon.WizardFramework;

    internal interface IDevicePageGroup {
        VirtualDeviceBuilder DeviceBuilder { get; }
        string DisplayName { get; set; }
        Type DeviceOptionType { get; set; }
        Image Bitmap { get; set; }

        bool OnBeforeActivate();
        void Rethread(PageList pageList, TocWzPage pageAfter, TocWzPage pageBefore);
    }

    internal interface IDevicePageGroupInit {
        void AttachPageManager(HWzPageManager manager);
        void AttachDeviceBuilder(VirtualDeviceBuilder builder);
    }

    internal interface IVirtualContext {
        Vmomi.Vm.ConfigSpec OutputDeviceSpecs { get;}
        VpxClient.Common.ControlBinding.ISingleSelection GetScsiVirtualNodes();
        VpxClient.Common.ControlBinding.ISingleSelection GetScsiVirtualNodes(int unit);
        VpxClient.Common.ControlBinding.ISingleSelection GetIdeVirtualNodes();
        /// <summary>
        /// Both Assign methods return a bool for the outcome of placing the device at the tagged
        /// bus node.
        /// </summary>
        bool AssignScsiNode(BusNodeManager.BusNodeBoxTag tag, Vmomi.Vm.Device.VirtualDevice device);
        bool AssignIdeNode(BusNodeManager.BusNodeBoxTag tag, Vmomi.Vm.Device.VirtualDevice device);
        ICollection GetDeviceOptions(Type deviceOptionType);
        ICollection GetDeviceInfos(Type type);
        void AssignDeviceKey(Vmomi.Vm.Device.VirtualDevice device);
        Vmomi.Vm.GuestOsDescriptor GetGuestOsDescriptor();
        ConfigLimitChecker GetConfigLimitChecker();
        bool IsHotAdd { get; }
        Vmomi.Datastore.Summary  LookupDatastoreSummary(string datastore);
        Vmomi.Vm.DatastoreInfo LookupDatastoreInfo(string datastore);
        bool IsPathInDatastore(Vmomi.Datastore.Summary summary, string path);
        Vmomi.Vm.DatastoreInfoArray GetDatastoreInfoArray();
        Vmomi.Datastore.SummaryArray GetDatastoreSummaryArray();
        string DefaultDatastore { get; set; }
        ICollection GetNetworks();
    }

    internal interface IVirtualDeviceBuilder {
        Vmomi.Vm.Device.VirtualDeviceSpec BuildDeviceSpec();
        VpxClientCommon.DatastoreBrowserClient.IDatastoreBrowserUI DatastoreBrowserUI { get; }
    }

    internal interface IDeviceSummaryBuilder {
        void AttachSummaryWriter(ISummaryWriter builder);
        void AttachDeviceBuilder(VirtualDeviceBuilder builder);
        void BuildDeviceSummary();
    }

    /// <summary>
    /// Offers three ways to add a line: a literal caption with text, a caption given by name with
    /// literal text, or caption and text both given by name.
    /// </summary>
    internal interface ISummaryWriter {
        void AddSummaryItem(string caption, string text);
        void AddLocalizedItem(string caption_name, string text);
        void AddLocalizedItem2(string caption_name, string text_name);
    }
}

/// <summary>
/// Declared outside any namespace, so it is global and has to name IVirtualContext by its full
/// path.
/// </summary>
internal interface IVirtualDeviceBuilderInit {
    void AttachContext(pellaZa.VMConfig.HWzInternals.IVirtualContext context);
    void Initialize();
}
