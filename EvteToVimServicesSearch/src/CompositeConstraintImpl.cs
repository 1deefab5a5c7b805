/*
 * Groups child constraints under one conjoiner and keeps each child's ParentConstraint pointing
 * back at the group. Every read of Spec, through either interface, builds a new descriptor from
 * the children's specs. It also works out one search target that covers all the children and
 * stores the descriptor through the base Spec setter. ParamValues is likewise built on each read,
 * by merging the children's dictionaries.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure;
namespace EvteTo.VimServices.Search {
    class CompositeConstraintImpl : ConstraintImpl, CompositeConstraintInternal {
        public Constraint[] NestedConstraints {
            get {
                // The list is created on first read, and the getter returns a copy, so editing the
                // returned array does not change the children.
                if (nestedConstraints_ == null) nestedConstraints_ = new List<Constraint>();
                return nestedConstraints_.ToArray();
            }
            set {
                // Old children lose their parent link before the list is replaced, so they stop
                // pointing at this composite; the value must not be null, because the List
                // constructor rejects null.
                if (nestedConstraints_ != null) foreach (ConstraintInternal each in nestedConstraints_) each.ParentConstraint = null;
                nestedConstraints_ = new List<Constraint>(value);
                foreach (ConstraintInternal each in nestedConstraints_) each.ParentConstraint = this;
            }
        }

        public ConstraintConjoiner Conjoiner {
            get { return conjoiner_; }
            set { conjoiner_ = value; }
        }

        public void Add(Constraint constraint) {
            if (constraint is ConstraintInternal)
                ((ConstraintInternal)constraint).ParentConstraint = this;
            // The list is created on first use, so Add works on a freshly constructed composite.
            if (nestedConstraints_ == null) nestedConstraints_ = new List<Constraint>();
            nestedConstraints_.Add((ConstraintInternal)constraint);
        }

        public void Remove(Constraint constraint) {
            // The parent link is cleared only when it points at this composite, so a constraint
            // that was moved to another parent keeps its new link.
            if (constraint is ConstraintInternal && ((ConstraintInternal)constraint).ParentConstraint == this)
                ((ConstraintInternal)constraint).ParentConstraint = null;
            nestedConstraints_.Remove((ConstraintInternal)constraint);
        }
        /// <summary>
        /// Both the interface Spec and the override rebuild the descriptor on every read, so the
        /// result reflects the current children and conjoiner.
        /// </summary>
        CompositeConstraintDescriptor CompositeConstraint.Spec {
            get { return FreshlyComputedSpec(); }
        }

        public override ConstraintDescriptorInternal Spec {
            get { return FreshlyComputedSpec(); }
        }

        public override IDictionary<ConstraintTokenDescriptor, object> ParamValues {
            get {
                Dictionary<ConstraintTokenDescriptor, object> paramValues = new Dictionary<ConstraintTokenDescriptor, object>();
                // With no children the result is an empty dictionary.
                if (nestedConstraints_ == null || nestedConstraints_.Count == 0) return paramValues;
                // On duplicate keys the first child's value wins, because AddRange skips keys
                // already present; children {t: 1} and {t: 2, u: 3} give {t: 1, u: 3}.
                foreach (Constraint eachConstraint in nestedConstraints_)
                    AddRange(paramValues, eachConstraint.ParamValues);
                return paramValues;
            }
        }

        CompositeConstraintDescriptorInternal FreshlyComputedSpec() {
            CompositeConstraintDescriptorInternal spec = new CompositeConstraintDescriptorImpl();
            spec.Owner = SearchService;
            spec.Conjoiner = conjoiner_;
            Type nestedSearchTarget;
            foreach (Constraint eachConstraint in nestedConstraints_) {
                spec.NestedDescriptors.Add(eachConstraint.Spec);
                nestedSearchTarget = eachConstraint.Spec.SearchTarget;
                // The first child sets the initial target, and each later child can only widen it
                // or replace it with a common type.
                if (spec.SearchTarget == null)
                    spec.SearchTarget = nestedSearchTarget;
                else if (spec.SearchTarget != nestedSearchTarget) {
                    // For Or, the more general of two related targets is kept. For unrelated
                    // targets a common type is chosen, and later children are still taken into
                    // account.
                    if (conjoiner_ == ConstraintConjoiner.Or) {
                        // Under Or, if the current target is B and the next child's target is its
                        // base A, the result becomes A. If the child's target derives from the
                        // current one, the current target is kept.
                        if (nestedSearchTarget.IsAssignableFrom(spec.SearchTarget))
                            spec.SearchTarget = nestedSearchTarget;
                        else if (!spec.SearchTarget.IsAssignableFrom(nestedSearchTarget)) {
                            spec.SearchTarget = ToSuitableCommonType(nestedSearchTarget, spec.SearchTarget);
                        }
                    } else {
                        // The non-Or branch also keeps the more general of two related targets,
                        // but it tests with IsSubclassOf, which does not relate interfaces.
                        if (spec.SearchTarget.IsSubclassOf(nestedSearchTarget))
                            spec.SearchTarget = nestedSearchTarget;
                        else if (!nestedSearchTarget.IsSubclassOf(spec.SearchTarget))
                            spec.SearchTarget = ToSuitableCommonType(nestedSearchTarget, spec.SearchTarget);
                    }
                }
            }
            // Storing through the Spec setter caches the descriptor in the base, and its Owner
            // feeds back into the search service.
            Spec = spec;
            return spec;
        }

        /// <summary>
        /// Returns ManagedObject when both types are assignable to it, otherwise object.
        /// </summary>
        static Type ToSuitableCommonType(Type type1, Type type2) {
            Type common = typeof(ManagedObject);
            if (common.IsAssignableFrom(type1) && common.IsAssignableFrom(type2)) return common;
            return typeof(object);
        }

        static void AddRange<T1, T2>(IDictionary<T1, T2> dest, IDictionary<T1, T2> src) {
            // Only keys missing from dest are added, so entries already in dest are never
            // overwritten.
            foreach (KeyValuePair<T1, T2> each in src) if (!dest.ContainsKey(each.Key)) dest.Add(each);
        }
        List<Constraint> nestedConstraints_;
        ConstraintConjoiner conjoiner_;
    }
}
