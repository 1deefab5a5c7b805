namespace pellaZa.VMConfig {
using System.Windows.Forms;
using VirtualDeviceInfo = Vmomi.Vm.Device.VirtualDeviceInfo;
using VpxClientCommon.SelectDatastoreUI;

    /// <summary>
    /// Nop is 0, so a DeviceOp that is never set reads as Nop.
    /// </summary>
    public enum DeviceOp {
        Nop,
        Edited,
        Added,
        Removed
    }
}
