/*
 * Constraint that follows a chain of type relationships from a source type, optionally applying a
 * nested constraint to the relationship's target. It shares the nested constraint's ParamValues
 * dictionary. Its descriptor is created once and then refreshed from the nested constraint and the
 * relation list on every read of Spec.
 */
using System.Collections.Generic;
using VirtualInfrastructure.Utils;
using EvteTo.VimServices.Search.Impl;
namespace EvteTo.VimServices.Search {
    // Can be in one of the following ways:
    // A) Navigating the relationship alone - NestedConstraint == null
    // B) Navigating the relationship and going further with a nested constraint - NestedConstraint != null
    class RelationalConstraintImpl : ConstraintImpl, RelationalConstraintInternal {
        public IList<TypeRelationDescriptor> TypeRelationSpec {
            get {
                // The list is created on first read with capacity 1, so callers can append
                // relations directly.
                if (typeRelationSpec_ == null) typeRelationSpec_ = new List<TypeRelationDescriptor>(1);
                return typeRelationSpec_;
            }
            set { typeRelationSpec_ = value; }
        }

        public Constraint NestedConstraint {
            get { return nestedConstraint_; }
            set {
                // The old nested constraint loses its parent link before it is replaced.
                if (nestedConstraint_ is ConstraintInternal)
                    ((ConstraintInternal)nestedConstraint_).ParentConstraint = null;
                nestedConstraint_ = value;
                if (nestedConstraint_ != null)
                    ParamValues = nestedConstraint_.ParamValues;
                if (nestedConstraint_ is ConstraintInternal)
                    ((ConstraintInternal)nestedConstraint_).ParentConstraint = this;
            }
        }

        public override ConstraintDescriptorInternal Spec {
            get {
                RelationalConstraintDescriptorInternal spec;
                // The descriptor is created and cached on first read, with the current search
                // service as Owner; later reads update that same object.
                if (base.Spec == null) {
                    spec = new RelationalConstraintDescriptorImpl();
                    spec.Owner = SearchService;
                    base.Spec = spec;
                } else spec = (RelationalConstraintDescriptorInternal)base.Spec;
                // A null nested constraint clears ConstraintOnRelationshipTarget, but
                // DefaultReturnProperties and SpecificationFormat keep whatever they held before.
                ConstraintDescriptor specOfConstraintOnRelationshipTarget = nestedConstraint_ == null ? null : nestedConstraint_.Spec;
                spec.ConstraintOnRelationshipTarget = specOfConstraintOnRelationshipTarget;
                if (specOfConstraintOnRelationshipTarget is ConstraintDescriptorInternal)
                    spec.DefaultReturnProperties = ((ConstraintDescriptorInternal)specOfConstraintOnRelationshipTarget).DefaultReturnProperties;
                if (specOfConstraintOnRelationshipTarget != null)
                    spec.SpecificationFormat = specOfConstraintOnRelationshipTarget.SpecificationFormat;
                if (typeRelationSpec_ != null) {
                    // The relation list is copied into an immutable list on every read. The search
                    // target becomes the first relation's source, and an empty list leaves the
                    // target unchanged.
                    spec.Relationship = new ImmutableList<TypeRelationDescriptor>(typeRelationSpec_);
                    if (typeRelationSpec_.Count > 0)
                        spec.SearchTarget = typeRelationSpec_[0].RelationshipSource;
                }
                return spec;
            }
        }
        IList<TypeRelationDescriptor> typeRelationSpec_;
        Constraint nestedConstraint_;
    }
}
