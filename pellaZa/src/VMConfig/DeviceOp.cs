/*
 * Records what happened to a device: nothing, edited, added or removed.
 */
namespace pellaZa.VMConfig {
using System.Windows.Forms;

    public enum DeviceOp {
        Nop,
        Edited,
        Added,
        Removed
    }
}
