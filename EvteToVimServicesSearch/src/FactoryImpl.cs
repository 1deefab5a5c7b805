/*
 * Creates search objects and constraints tied to the owning search service held in Owner. Owner
 * must be set before these methods are used, because they copy owner_ into what they create and
 * VIDebug reads owner_.StartupService. NewSearch wires a query spec, a response spec and the owner
 * into a new search instance, then hands that instance to the root constraint. The constraint
 * factories set either a spec or the search service, so that descriptors built later carry the
 * owner.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using EvteTo.VimServices.Search.Impl;
namespace EvteTo.VimServices.Search {
    class FactoryImpl : FactoryInternal {
        EvteTo.VimServices.SearchService Factory.Owner { get { return Owner; } }
        /// <summary>
        /// The result property descriptors are computed from the search only after its specs and
        /// source are assigned.
        /// </summary>
        public EvteTo.VimServices.SearchInstance NewSearch(QuerySpec querySpec, ResponseSpec resultsSpec) {
            VIDebug.Assert(querySpec is QuerySpecInternal, "External impl's of QuerySpec not yet supported.");
            SearchInstanceInternal search = (SearchInstanceInternal)new SearchInstanceImpl();
            search.QuerySpec = querySpec as QuerySpecInternal;
            search.ResultsSpec = resultsSpec;
            search.Source = owner_;
            search.ResultPropertyDescriptors = Impl.Utils.ResultPropertyDescriptorsFor(search);
            // For ConstraintImpl-based roots, assigning the search instance also sets the
            // constraint's search service from the search's Source.
            search.QuerySpec.Constraint.SearchInstance = search;
            return search;
        }

        public ConstraintDescriptor NewConstraintDescriptor(string title, PropertyPath[] propertySequence, ComparisonOperator[] ops, IDictionary<Enum, string> localizedLabels) {
            throw new Exception("The method or operation is not implemented.");
        }

        public Constraint NewConstraint(ConstraintDescriptor template) {
            VIDebug.Assert(template is ConstraintDescriptorInternal, "External impl's of ConstraintDescriptor not yet supported.");
            ConstraintDescriptorInternal templateInternal = template as ConstraintDescriptorInternal;

            ConstraintInternal q = (ConstraintInternal)new ConstraintImpl();
            // The template becomes the spec itself, and its Owner, when non-null, becomes the
            // constraint's search service.
            q.Spec = templateInternal;

            // The count is only the initial capacity; a token listed twice in SpecificationFormat
            // ends up as one key.
            int c = template.SpecificationFormat.Count;
            Dictionary<ConstraintTokenDescriptor, Object> pvalues = new Dictionary<ConstraintTokenDescriptor, Object>(c);
            q.ParamValues = pvalues;
            foreach (ConstraintTokenDescriptor ctoken in template.SpecificationFormat)
                pvalues[ctoken] = null;
            return q;
        }

        public Constraint NewConstraint(Type searchTarget, string searchText) {
            SimplePropertyConstraintInternal constraint = (SimplePropertyConstraintInternal)new SimplePropertyConstraintImpl();
            // The keyword descriptor is built for the given target type and owner, and the search
            // text is the single comparative value under Match.
            constraint.Spec = Impl.Utils.KeywordSearchConstraintDescriptorFor(searchTarget, owner_);
            constraint.ComparativeValues = new object[] { searchText };
            constraint.ComparisonOperator = ComparisonOperator.Match;
            // ObjectProperty is cleared before SearchTarget is set, because the
            // SimplePropertyConstraintImpl SearchTarget setter ignores assignments while a
            // property path is set.
            constraint.ObjectProperty = null;
            constraint.SearchTarget = searchTarget;
            return constraint;
        }
        CompositeConstraint Factory.NewCompositeConstraint() {
            // The explicit interface members forward to the public methods that return the
            // internal interfaces.
            return NewCompositeConstraint();
        }

        public CompositeConstraintInternal NewCompositeConstraint() {
            CompositeConstraintInternal constraint = (CompositeConstraintInternal)new CompositeConstraintImpl();
            // The composite receives the owner directly because it has no spec until one is
            // computed.
            constraint.SearchService = owner_;
            return constraint;
        }
        RelationalConstraint Factory.NewRelationalConstraint() {
            return NewRelationalConstraint();
        }
        public RelationalConstraintInternal NewRelationalConstraint() {
            RelationalConstraintInternal constraint = (RelationalConstraintInternal)new RelationalConstraintImpl();
            constraint.SearchService = owner_;
            return constraint;
        }
        public ObjectIdentityConstraint NewObjectIdentityConstraint() {
            ObjectIdentityConstraintInternal constraint = (ObjectIdentityConstraintInternal)new ObjectIdentityConstraintImpl();
            constraint.SearchService = owner_;
            return constraint;
        }

        public IList<RelationalConstraintDescriptor> NewRelationalConstraintDescriptorSet(ReadOnlyList<TypeRelationDescriptor> relationship, string propertyTitleModifierFormat) {
            throw new Exception("The method or operation is not implemented.");
        }

        public SimplePropertyConstraint NewSimplePropertyConstraint() {
            SimplePropertyConstraintInternal constraint = (SimplePropertyConstraintInternal)new SimplePropertyConstraintImpl();
            constraint.SearchService = owner_;
            return constraint;
        }

        public QuerySpec NewQuerySpec() {
            // Query and response specs are not linked to the owner.
            return new QuerySpecImpl();
        }

        public ResponseSpec NewResponseSpec() {
            return new ResponseSpecImpl();
        }
        public SearchServiceInternal Owner {
            get { return owner_; }
            set { owner_ = value; }
        }
        /// <summary>
        /// Looked up through the owner on every access.
        /// </summary>
        Diagnostics VIDebug { get { return owner_.StartupService.VIDebug; } }
        SearchServiceInternal owner_;
    }
}
