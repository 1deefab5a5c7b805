/*
 * Plain holder for a container entity and a recursion flag.
 */
using Vmomi;
namespace EvteTo.VimServices.Search {
    class ContainerShipImpl : ContainerShip {
        public ManagedEntity Container { get; set; }
        public bool Recursion { get; set; }
    }
}
