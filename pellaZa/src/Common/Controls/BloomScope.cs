/*
 * Declares a delegate with no parameters and no result, for header-label-closed handlers.
 */
namespace pellaZa.Common.Controls {
using System.Windows.Forms;

    public delegate void HeaderLabelClosedEventHandler();
}
