/*
 * Holds the container scope and the root constraint of a query; the scope object is created on
 * first read.
 */
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
namespace EvteTo.VimServices.Search {
    class QuerySpecImpl : QuerySpecInternal, QuerySpec {
        public ContainerShip ContainerShip {
            get {
                if (containerShip_ == null) containerShip_ = new ContainerShipImpl();
                return containerShip_;
            }
            set { containerShip_ = value; }
        }

        Constraint QuerySpec.Constraint {
            get { return Constraint; }
            set {
                // The interface setter expects an internal constraint and stores the value cast
                // with as.
                Diagnostics.Unknown.Assert(value is ConstraintInternal, "External impl's of Constraint not yet supported.");
                Constraint = value as ConstraintInternal;
            }
        }
        public ConstraintInternal Constraint { get; set; }
        ContainerShip containerShip_;
    }
}
