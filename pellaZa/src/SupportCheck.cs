/*
 * Declares callbacks for list-view visibility changes and NavView selection changes.
 */
namespace pellaZa {
using Vmomi.Vm.Device;

    public delegate void ListViewVisibleChangedListener();
    public delegate void SelectionChangedEventHandler(NavView sender);
}
