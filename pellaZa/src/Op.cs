/*
 * Lists four kinds of operation: enter, add, assign and remove.
 */
namespace pellaZa {
    using System.Windows.Forms;
    using Vmomi.Vm.Device;
    using VpxClientCommon;
    using VpxClientCommon.WizardFramework;

    public enum Op {
        Enter,
        Add,
        Assign,
        Remove
    }
}
