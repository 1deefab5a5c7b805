/*
 * Constraint that matches one given object: setting Target replaces the spec with a new descriptor
 * owned by the current search service, whose search target is the object's runtime type.
 */
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
namespace EvteTo.VimServices.Search {
    class ObjectIdentityConstraintImpl : ConstraintImpl, ObjectIdentityConstraintInternal {
        public object Target {
            get { return target_; }
            set {
                // Assigning the same reference keeps the existing spec.
                if (target_ == value) return;
                target_ = value;
                ConstraintDescriptorInternal spec = new ConstraintDescriptorImpl();
                spec.Owner = SearchService;
                // A null target yields a spec with no search target.
                if (target_ != null) spec.SearchTarget = target_.GetType();
                Spec = spec;
            }
        }

        object target_;
    }
}
