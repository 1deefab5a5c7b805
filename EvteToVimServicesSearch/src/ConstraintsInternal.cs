/*
 * Internal counterparts of the four public constraint interfaces: each joins one public constraint
 * shape with ConstraintInternal and declares nothing of its own.
 */
namespace EvteTo.VimServices.Search {
    interface CompositeConstraintInternal : CompositeConstraint, ConstraintInternal {
    }

    interface RelationalConstraintInternal : RelationalConstraint, ConstraintInternal {
    }

    interface SimplePropertyConstraintInternal : SimplePropertyConstraint, ConstraintInternal {
    }

    interface ObjectIdentityConstraintInternal : ObjectIdentityConstraint, ConstraintInternal {
    }
}
