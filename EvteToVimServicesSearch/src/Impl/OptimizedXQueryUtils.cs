/*
 * Turns a normalized constraint tree and a response spec into one XQuery text string. ToQuery
 * walks the constraint through the AddQueryConditional overloads. The walk fills an
 * EntitySetBasedQueryForm with entity-set descriptors and their conditional expressions, and then
 * renders four parts in order: the set definitions, a for clause over the default target set,
 * definitions for the target's relatives, and a return clause that groups properties by provider.
 * The recursive walk passes state down through QueryConstructionContext objects, each built from
 * its parent and then given its own constraint, conditional and return-entity provider. Entity
 * sets gather in the query's TargetConstrainingSets list, where relationship and join sets are
 * inserted at the front, ahead of the sets whose expressions name them as $idSet.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using QLang = EvteTo.VimServices.Query.LanguageId;
using VmomiSupport;
using Diagnostics = VirtualInfrastructure.Utils.Diagnostics;

namespace EvteTo.VimServices.Search.Impl
{
#pragma warning disable 0162 // unreachable code

	/// <summary>
	/// Holds only static helpers; each ToQuery call keeps all of its state in the query form and
	/// contexts it creates.
	/// </summary>
	internal class OptimizedXQueryUtils
	{
		/// <summary>
		/// The four clauses are built from the same constraint, but only the query form carries
		/// state from the conditional walk to the set definitions and the target relatives. For
		/// example, with relative definitions A and B, the result is the set definitions, a blank
		/// line, "for $T in $TSet", then "  A", "  B", a blank line and "  return ...", where T is
		/// Utils.DefaultTargetId.
		/// </summary>
		internal static string ToQuery(QuerySpecInternal querySpec, ResponseSpec resultsSpec)
		{
			ConstraintInternal constraint = querySpec.Constraint;
			// The constraint is passed in and nothing is taken back, so any normalization must act
			// on the constraint object before the query form is built from it.
			Utils.NormalizeConstraint(constraint);
			EntitySetBasedQueryForm query = ToEntitySetBasedQueryForm(constraint);
			string setDefnsClause = ToSetDefnsClause(query);
			string iterationClause = ToIterationClause(constraint);
			string returnClause = ToReturnClause(constraint, resultsSpec.PropertiesToRetrieve);
			string extraSetDefnsClause = String.Empty;
			string[] targRelSetDefnClauses = EntitySetDescriptor.ToUniqueSetDefnClauses(query.TargetRelativesForReturn, extraSetDefnsClause);
			string targRelSetDefnsClause = string.Empty;
			// With no target relatives, the block stays empty, and the return clause directly
			// follows the for clause's newline.
			if (targRelSetDefnClauses.Length > 0) {
				targRelSetDefnsClause = string.Join("\n  ", targRelSetDefnClauses);
				// Two clauses A and B become "  A\n  B\n\n", which indents each one under the for
				// clause and leaves a blank line before the return.
				targRelSetDefnsClause = string.Format("  {0}\n\n", targRelSetDefnsClause);
			}
			string query_1 = string.Format("{0}\n\n{1}\n{2}  {3}",
				setDefnsClause,
				iterationClause,
				targRelSetDefnsClause,
				returnClause);
			// The function definitions are chosen by inspecting the finished query text, so this
			// must run after every clause has been assembled; any definitions found are placed
			// ahead of the query, separated by a newline.
			string fnDefsClause = CommonXQueryUtils.FunctionDefinitionsIfApplicable(query_1);
			if (!String.IsNullOrEmpty(fnDefsClause)) {
				query_1 = string.Format("{0}\n{1}", fnDefsClause, query_1);
			}
			return query_1;
		}

		/// <summary>
		/// The constraint is not consulted, because every query iterates over the default target
		/// set. "${id}Set" is the same naming used by ApplyEntitySetAsExpr and the set definitions.
		/// </summary>
		private static string ToIterationClause(ConstraintInternal constraint)
		{
			string iterationClause = string.Format("for ${0} in ${0}Set", Utils.DefaultTargetId);
			return iterationClause;
		}

		/// <summary>
		/// Starts the walk with a root context that holds only the new query form. Once
		/// AddQueryConditional returns, TargetConstrainingSets holds every set that the
		/// set-definitions clause will render.
		/// </summary>
		private static EntitySetBasedQueryForm ToEntitySetBasedQueryForm(ConstraintInternal constraint)
		{
			EntitySetBasedQueryForm query = new EntitySetBasedQueryForm();
			query.SearchService = constraint.SearchService;
			QueryConstructionContext context = new QueryConstructionContext();
			context.Query = query;
			AddQueryConditional(constraint, context);
			return query;
		}

		/// <summary>
		/// The clauses are joined in list order, so sets that were inserted at the front by
		/// relationship and join handling are defined first.
		/// </summary>
		private static string ToSetDefnsClause(EntitySetBasedQueryForm query)
		{
			List<EntitySetDescriptor> sets = query.TargetConstrainingSets;
			string docSetIdPrefix = "Set";
			string[] setDefnClauses = EntitySetDescriptor.ToSetDefnClauses(sets.ToArray(), docSetIdPrefix);
			return string.Join("\n", setDefnClauses);
		}

		/// <summary>
		/// Dispatches on the constraint's runtime type: composite first, then relational, and
		/// otherwise leaf. The dispatch runs on a sub-context, so the caller's context is not
		/// reassigned here.
		/// </summary>
		private static void AddQueryConditional(ConstraintInternal constraint, QueryConstructionContext context)
		{
			ConstraintDescriptorInternal constraintDescriptor = constraint.Spec;
			QueryExpressionDictionary qeDictionary = constraintDescriptor.Owner.QueryExpressionDictionary;

			// Ensure that we have an entity set to target
			QueryConstructionContext subContext = new QueryConstructionContext(context);
			// This branch supplies a target when the sub-context has no conditional. A top-level
			// simple property constraint, for example, creates the default target set and adds it
			// to the list, and its leaf expression is then written into that set's conditional.
			if (subContext.Conditional == null)
			{
				string targetDocSetId = Utils.DefaultTargetId;
				// An existing set with the default id is reused, so repeated visits do not add a
				// second definition for the same id.
				EntitySetDescriptor targetSet = LookupEntitySetById(context.Query.TargetConstrainingSets, targetDocSetId);
				if (targetSet == null)
				{
					Type searchTarget = constraint.SearchTarget;
					targetSet = EntitySetDescriptor.NewInstance(context.Query, targetDocSetId, searchTarget);
					targetSet.Constraint = constraint;
					context.Query.TargetConstrainingSets.Add(targetSet);
				}
				subContext.Conditional = targetSet.Conditional;
			}
			// else it gets its constraints applied via the passed context.

			Diagnostics diag = constraint.SearchService.StartupService.VIDebug;
			if (constraint is CompositeConstraintInternal)
			{
				AddQueryConditional((CompositeConstraintInternal)constraint, subContext);
			}
			else if (constraint is RelationalConstraintInternal)
			{
				AddQueryConditional((RelationalConstraintInternal)constraint, subContext);
			}
			else
			{
				// this is the general case for leaf constraints, simple property or List
				AddConditionalForLeafConstraint(constraint, subContext);
			}
		}

		/// <summary>
		/// The composite's conjoiner goes on the context conditional, and each nested constraint
		/// gets a fresh sub-conditional that is attached before recursing. For example, "A and B"
		/// yields one conditional with two sub-expressions, in NestedConstraints order, joined by
		/// And.
		/// </summary>
		private static void AddQueryConditional(CompositeConstraintInternal constraint, QueryConstructionContext context)
		{
			Diagnostics diag = constraint.SearchService.StartupService.VIDebug;
			ConditionalExpr contextConditional = context.Conditional;
			// The sub-expressions must start empty; otherwise earlier conditions would be mixed
			// into this composite under its conjoiner.
			diag.Assert(contextConditional.SubExprs.Length == 0, "The expr passed here shouldn't have any sub-exprs in it!");
			contextConditional.Conjoiner = constraint.Conjoiner;
			foreach (Constraint nestedConstraintBase in constraint.NestedConstraints) {
				ConstraintInternal nestedConstraint = (ConstraintInternal) nestedConstraintBase;
				ConditionalExpr subConditional = new ConditionalExpr();
				contextConditional.AddSubExpr(subConditional);
				QueryConstructionContext subContext = new QueryConstructionContext(context);
				subContext.Constraint = nestedConstraint;
				subContext.Conditional = subConditional;
				AddQueryConditional(nestedConstraint, subContext);
			}
		}

		/// <summary>
		/// Handles exactly one relationship hop. It builds a set for the relationship's target
		/// entities and a set for the source entities constrained through the inverse relationship
		/// over that target set. It then points the current conditional at the source set and puts
		/// the nested constraint's conditions on the target set.
		/// </summary>
		private static void AddQueryConditional(RelationalConstraintInternal constraint, QueryConstructionContext context)
		{
			Diagnostics diag = constraint.SearchService.StartupService.VIDebug;

			// eventually we will have to handle more than one relationship, but for now we're punting
			diag.Assert(constraint.TypeRelationSpec.Count == 1, "can only handle single-hop relationships for now");
			TypeRelationDescriptorInternal relationship = constraint.TypeRelationSpec[0] as TypeRelationDescriptorInternal;
			if (relationship == null) {
				diag.Assert(false, "External impl's of descriptors not yet supported");
			}

			// Add relationship constraint to join the entities targeted by the constraints
			QueryConstructionContext subContext = new QueryConstructionContext(context);
			subContext.Constraint = (ConstraintInternal) constraint.NestedConstraint;
			// The related set's id starts from the target type's alias, and EntitySetFor may add a
			// numeric suffix to keep it unique.
			EntitySetDescriptor relatedEntitiesSet = EntitySetForRelationshipTarget(relationship, subContext);

			subContext = new QueryConstructionContext(context);
			subContext.Constraint = constraint;
			EntitySetDescriptor targetEntitiesSet = EntitySetForRelationshipSource(relationship,
				relatedEntitiesSet.Id, subContext);
			// After this, the current condition no longer holds a predicate of its own; it refers
			// to "$<sourceId>Set".
			ApplyEntitySetAsExpr(subContext.Conditional, targetEntitiesSet);
			List<EntitySetDescriptor> entitySetsList = context.Query.TargetConstrainingSets;
			// Inserting the source set and then the related set at index 0 leaves the related set
			// first. For example, [X] becomes [T, X] and then [R, T, X], so R is defined before
			// T's expression refers to it.
			entitySetsList.Insert(0, targetEntitiesSet);
			entitySetsList.Insert(0, relatedEntitiesSet);

			EntitySetDescriptor entitySetForReturn = null;
			// When the nested constraint is an object identity, no relative set is registered, and
			// ReturnEntityProvider stays null for the nested walk.
			if (!(constraint.NestedConstraint is ObjectIdentityConstraint)) {
				string targetDocCurrId = Utils.DefaultTargetId;
				entitySetForReturn = RelatedEntitySetForReturn(relationship,
					relatedEntitiesSet, targetDocCurrId);
				context.Query.AddTargetRelativeForReturn(entitySetForReturn);
			}

			// Because a conditional is supplied, the nested call applies its conditions to the
			// related set instead of creating the default target set.
			subContext = new QueryConstructionContext(context);
			subContext.Conditional = relatedEntitiesSet.Conditional;
			subContext.Constraint = (ConstraintInternal) constraint.NestedConstraint;
			subContext.ReturnEntityProvider = entitySetForReturn;
			AddQueryConditional((ConstraintInternal) constraint.NestedConstraint, subContext);
		}

		/// <summary>
		/// Takes its id candidate from the alias of the relationship target's descriptor and copies
		/// the relationship's cardinality onto the resulting set.
		/// </summary>
		private static EntitySetDescriptor EntitySetForRelationshipTarget(TypeRelationDescriptorInternal relationship, QueryConstructionContext context)
		{
			ConstraintSpaceInternal typeSrv = relationship.ConstraintSpace;
			Type relationshipTarget = relationship.RelationshipTarget;
			string entTypeId = typeSrv.DescriptorFor(relationshipTarget).Alias;
			EntitySetDescriptor conditional = EntitySetFor(entTypeId, relationshipTarget, context);
			conditional.IsCardinalityMultiple = relationship.IsCardinalityMultiple;
			return conditional;
		}

		/// <summary>
		/// Simple property and object identity constraints write their expressions directly into
		/// the conditional. Other leaves fill in a query-expression template from their parameter
		/// values and may also add entity sets for their query joins.
		/// </summary>
		private static void AddConditionalForLeafConstraint(ConstraintInternal constraint, QueryConstructionContext context)
		{
			ConditionalExpr conditional = context.Conditional;
			string constraintXQueryStr = null;
			if (constraint is SimplePropertyConstraintInternal)
			{
				AddQueryConditional((SimplePropertyConstraintInternal)constraint, conditional);
				// the property-constraint and list constraint logic handle their return props themselves
				return;
			}
			else if (constraint is ObjectIdentityConstraintInternal)
			{
				AddQueryConditional((ObjectIdentityConstraintInternal)constraint, conditional);
				return;
			}

			ConstraintDescriptorInternal constraintDescriptor = constraint.Spec;
			QueryExpressionDictionary qeDictionary = constraintDescriptor.Owner.QueryExpressionDictionary;
			ReadOnlyList<QueryJoin> queryJoins = constraintDescriptor.QueryJoins;

			IDictionary<ConstraintTokenDescriptor, object> paramVals = constraint.ParamValues;
			// validate that all tokens will have a value
			paramVals = Utils.ResolveQueryExpressions(paramVals, qeDictionary, QLang.OptimizedXQuery);
			
			// The template is looked up by constraint descriptor for the OptimizedXQuery language
			// and filled from the resolved parameter values, with each token passed through
			// CommonXQueryUtils.TokenTransform.
			string constraintQueryStr = qeDictionary[constraintDescriptor, QLang.OptimizedXQuery];
			constraintXQueryStr = Utils.Format(constraintQueryStr, paramVals, CommonXQueryUtils.TokenTransform);

			// We don't want to add an empty condition.
			ConditionalExpr paramsBasedConditional = null;
			// There are three outcomes. An empty expression sends any joins straight to the given
			// conditional. A non-empty expression without joins is written onto the conditional,
			// and no join processing happens. A non-empty expression with joins splits the
			// conditional into two sub-expressions.
			if (String.IsNullOrEmpty(constraintXQueryStr))
			{
				paramsBasedConditional = conditional;
			}
			else
			{
				ConditionalExpr parentConditional;
				ConditionalExpr constraintConditional;
				if (constraintDescriptor.QueryJoins == null || constraintDescriptor.QueryJoins.Count == 0)
				{
					parentConditional = conditional;
				}
				else
				{
					// The join-based sub-expression is added before the sub-expression that
					// carries the template text, so it comes first in the conditional.
					paramsBasedConditional = new ConditionalExpr();
					conditional.AddSubExpr(paramsBasedConditional);
					parentConditional = new ConditionalExpr();
					conditional.AddSubExpr(parentConditional);
				}
				parentConditional.EntityType = Utils.SearchTargetType(constraint);
				parentConditional.Expr = constraintXQueryStr;
			}

			if (paramsBasedConditional != null)
			{
				QueryConstructionContext subContext = new QueryConstructionContext(context);
				subContext.Conditional = paramsBasedConditional;
				AddConditionalsForQueryJoins(constraint, paramVals, subContext);
			}
		}

		/// <summary>
		/// Walks the joins from last to first and chains entity sets backwards to the search
		/// target. Take joins J0 and J1. First, a set with id J1.Id is constrained by J1's
		/// expression. At i=1, a set with id J0.Id is constrained by J0's expression and by the
		/// inverse of J1's relationship over $J1.IdSet. At i=0, a set whose id is derived from that
		/// set's id is constrained by the inverse of J0's relationship over its "Set" variable.
		/// </summary>
		private static void AddConditionalsForQueryJoins(ConstraintInternal constraint, IDictionary<ConstraintTokenDescriptor, object> paramVals, QueryConstructionContext context)
		{
			ConstraintDescriptorInternal constraintDescriptor = constraint.Spec;
			ReadOnlyList<QueryJoin> queryJoins = constraintDescriptor.QueryJoins;
			if (queryJoins == null || queryJoins.Count == 0) {
				return;
			}
			QueryExpressionDictionary qeDictionary = constraintDescriptor.Owner.QueryExpressionDictionary;
			List<EntitySetDescriptor> conditionals = new List<EntitySetDescriptor>(queryJoins.Count);

			// The walk starts at the last join, whose target set is built from the join's own id,
			// entity type and formatted expression.
			QueryJoin join = queryJoins[queryJoins.Count - 1];
			QueryConstructionContext subContext = new QueryConstructionContext(context);
			subContext.Constraint = constraint;
			EntitySetDescriptor targetEntitySet = EntitySetForJoinTarget(join, paramVals, subContext);
			List<Pair<QueryJoin, EntitySetDescriptor>> entitySetsForJoinTargets = new List<Pair<QueryJoin, EntitySetDescriptor>>(queryJoins.Count);
			entitySetsForJoinTargets.Add(new Pair<QueryJoin, EntitySetDescriptor>(join, targetEntitySet));
			conditionals.Add(targetEntitySet);
			EntitySetDescriptor prevConditional = targetEntitySet;
			for (int i = queryJoins.Count - 1; i >= 0; i--)
			{
				join = queryJoins[i];
				string joinConstrainingExpr = null;
				string entitySetId = null;
				QueryJoin previousQueryJoin = null;
				if (i > 0)
				{
					// we use the previous join's value in constraining the current
					// rel-path because the path is within the context of the previous join's entity type.
					previousQueryJoin = queryJoins[i - 1];
					joinConstrainingExpr = Utils.Format(previousQueryJoin.Expression, paramVals, CommonXQueryUtils.TokenTransform);
					entitySetId = previousQueryJoin.Id;
				}
				// Each set's id comes from the previous join when one exists. At i=0 there is
				// none, so the id is derived from the id of the set created just before it.
				targetEntitySet = EntitySetForRelationshipSource(join.Relationship, joinConstrainingExpr, entitySetId, prevConditional.Id, subContext);
				if (previousQueryJoin != null) {
					// Sets the info for the target relative evaluation
					targetEntitySet.IsCardinalityMultiple = previousQueryJoin.Relationship.IsCardinalityMultiple;
					entitySetsForJoinTargets.Insert(0, new Pair<QueryJoin, EntitySetDescriptor>(previousQueryJoin, targetEntitySet));
				}
				conditionals.Add(targetEntitySet);
				prevConditional = targetEntitySet;
			}

			// Once the loop ends, targetEntitySet is the final source set. IsSubclassOf is false
			// for the same type, so the @type filter is added only when the search target is a
			// strict subtype of that set's entity type.
			if (constraint.SearchTarget.IsSubclassOf(targetEntitySet.EntityType)) {
				string entityTypeExpr = qeDictionary[constraint.SearchTarget, QLang.OptimizedXQuery];
				string constrainingExpr = string.Format("@type=\"{0}\"", entityTypeExpr);
				AddConditionalExprTo(targetEntitySet, constrainingExpr);
			}

			// If the final set is already in the list, as happens when EntitySetFor returned an
			// existing set, nothing is inserted, redirected or registered again.
			bool joinTargetsAlreadyEvaluated = context.Query.TargetConstrainingSets.Contains(prevConditional);
			if (!joinTargetsAlreadyEvaluated)
			{
				// The sets keep their creation order at the front of the list, for example [J1
				// set, J0 set, final set], so each set follows the set its expression refers to.
				context.Query.TargetConstrainingSets.InsertRange(0, conditionals);
				// The target condition will be expressed in terms of the final entity set.
				ApplyEntitySetAsExpr(context.Conditional, prevConditional);
				AddTargetRelativesForJoins(entitySetsForJoinTargets, context);
			}
		}

		/// <summary>
		/// Registers one relative set per join, each evaluated from the previous entity. With pairs
		/// (J0, S0) and (J1, S1) and no return provider, J0's relative is computed from
		/// DefaultTargetId and J1's from S0.Id.
		/// </summary>
		private static void AddTargetRelativesForJoins(List<Pair<QueryJoin, EntitySetDescriptor>> entitySetsForJoinTargets, QueryConstructionContext context)
		{
			if (entitySetsForJoinTargets.Count == 0) {
				return;
			}
			string currEntityExpr;
			// Under a relational constraint, the chain starts from that constraint's relative set
			// instead of the default target.
			if (context.ReturnEntityProvider != null) {
				currEntityExpr = context.ReturnEntityProvider.Id;
			} else {
				currEntityExpr = Utils.DefaultTargetId;
			}
			foreach (Pair<QueryJoin, EntitySetDescriptor> entry in entitySetsForJoinTargets) {
				QueryJoin join = entry.First;
				EntitySetDescriptor entitySet = entry.Second;
				EntitySetBasedQueryForm owner = entitySet.Owner;
				EntitySetDescriptor entitySetForReturn = RelatedEntitySetForReturn(join.Relationship, entitySet, currEntityExpr);
				owner.AddTargetRelativeForReturn(entitySetForReturn);
				currEntityExpr = entitySet.Id;
			}
		}

		/// <summary>
		/// Expresses the target condition in terms of <code>entitySet</code> - changing it from
		/// its constraining condition.
		/// </summary>
		/// <param name="condition"></param>
		/// <param name="entitySet"></param>
		private static void ApplyEntitySetAsExpr(ConditionalExpr condition, EntitySetDescriptor entitySet)
		{
			// For example, an entity set with id "a" yields the condition "$aSet".
			string conditionExpr = string.Format("${0}Set", entitySet.Id);
			condition.Expr = conditionExpr;
			condition.ExprDefinesDocSet = true;
		}

		/// <summary>
		/// Builds a new descriptor from the constraining set and marks it to be written in singular
		/// form. Its expression is the relationship's XQuery expansion with the target id replaced
		/// by prevEntityDefId.
		/// </summary>
		private static EntitySetDescriptor RelatedEntitySetForReturn(TypeRelationDescriptorInternal relationship, EntitySetDescriptor constrainingEntitySet, string prevEntityDefId)
		{
			QueryExpressionDictionary qeDictionary = relationship.ConstraintSpace.Owner.QueryExpressionDictionary;
			EntitySetDescriptor entityExpr = new EntitySetDescriptor(constrainingEntitySet);
			entityExpr.WriteExprAsSingular = true;
			if (!relationship.IsCardinalityMultiple) {
				// If the relationship is of single cardinality then there is no
				// need to constrain the entity set we set to evaluate the relative in..
				entityExpr.Conditional = null;
			}
			// For example, with prevEntityDefId "a", the expansion is rewritten to start from "a"
			// in place of the target id.
			string queryTokenExpansion = qeDictionary[relationship, QLang.OptimizedXQuery];
			queryTokenExpansion = CommonXQueryUtils.ReplaceTargetIdWith(queryTokenExpansion, prevEntityDefId);
			entityExpr.Expr = queryTokenExpansion;
			return entityExpr;
		}

		/// <summary>
		/// Passes a null constraining expression and a null id, so the id is always derived from
		/// prevEntitySetId and the source type's alias.
		/// </summary>
		private static EntitySetDescriptor EntitySetForRelationshipSource(TypeRelationDescriptorInternal relationship, string prevEntitySetId, QueryConstructionContext context)
		{
			string constrainingExpr = null;
			string entitySetId = null;
			return EntitySetForRelationshipSource(relationship, constrainingExpr, entitySetId, prevEntitySetId, context);
		}

		/// <summary>
		/// The set's own definition is the inverse relationship's expansion applied to
		/// "&lt;prevEntitySetId&gt;Set", optionally narrowed by constrainingExpr. When no id is
		/// supplied, the id is prevEntitySetId followed by the result of StringOps.CapFirstChar on
		/// the source type's alias.
		/// </summary>
		private static EntitySetDescriptor EntitySetForRelationshipSource(TypeRelationDescriptorInternal relationship, string constrainingExpr, string entitySetId, string prevEntitySetId, QueryConstructionContext context)
		{
			ConstraintSpaceInternal typeSrv = relationship.ConstraintSpace;
			QueryExpressionDictionary qeDictionary = typeSrv.Owner.QueryExpressionDictionary;
			Type relationshipSource = relationship.RelationshipSource;

			if (string.IsNullOrEmpty(entitySetId))
			{
				entitySetId = FormatRelatedEntitySetId(relationshipSource, prevEntitySetId, typeSrv);
			}

			TypeRelationDescriptorInternal relationInverseTypeRelation = relationship.InverseRelationship;
			string queryExpr = qeDictionary[relationInverseTypeRelation, QLang.OptimizedXQuery];
			string inverseSourceEntitySetId = string.Format("{0}Set", prevEntitySetId);
			queryExpr = CommonXQueryUtils.ReplaceTargetIdWith(queryExpr, inverseSourceEntitySetId);
			EntitySetDescriptor relationConstrainedSet = EntitySetFor(entitySetId, relationshipSource, queryExpr, context);
			AddConditionalExprTo(relationConstrainedSet, constrainingExpr);
			return relationConstrainedSet;
		}

		private static string FormatRelatedEntitySetId(Type joinTarget, string prevEntitySetId, ConstraintSpaceInternal constraintSpace)
		{
			string docIdSuffix = StringOps.CapFirstChar(constraintSpace.DescriptorFor(joinTarget).Alias);
			string docSetId = string.Format("{0}{1}", prevEntitySetId, docIdSuffix);
			return docSetId;
		}

		/// <summary>
		/// A null expression changes nothing. An existing conditional that is unset takes the
		/// expression directly, and a missing conditional is replaced by a new one. Otherwise the
		/// existing conditional becomes a composite and the expression is appended as a new
		/// sub-expression, with the conjoiner left as it was.
		/// </summary>
		private static void AddConditionalExprTo(EntitySetDescriptor entitySet, string conditionalExpr)
		{
			if (conditionalExpr == null) {
				return;
			}
			ConditionalExpr conditional = entitySet.Conditional;
			if (conditional != null && ConditionalExpr.IsUnset(conditional)) {
				conditional.Expr = conditionalExpr;
				return;
			}
			conditional = new ConditionalExpr();
			conditional.Expr = conditionalExpr;
			if (entitySet.Conditional == null) {
				entitySet.Conditional = conditional;
				return;
			}
			TurnConditionalIntoComposite(entitySet);
			entitySet.Conditional.AddSubExpr(conditional);
		}

		/// <summary>
		/// Expects a non-null conditional. If it already has sub-expressions, it is left as is. If
		/// it is unset, it stays empty, so the next added sub-expression becomes its only child.
		/// Otherwise its content is cloned into a first child and the original is cleared.
		/// </summary>
		private static void TurnConditionalIntoComposite(EntitySetDescriptor entitySet)
		{
			ConditionalExpr conditional = entitySet.Conditional;
			if (conditional.SubExprs.Length > 0) {
				// already a composite conditional..
				return;
			}
			if (!ConditionalExpr.IsUnset(conditional)) {
				ConditionalExpr clone = ConditionalExpr.Clone(conditional);
				conditional.Clear();
				conditional.AddSubExpr(clone);
			}
		}

		/// <summary>
		/// The join's expression is formatted with the same parameter values and token transform as
		/// the leaf constraint, and then added as a condition on the set.
		/// </summary>
		private static EntitySetDescriptor EntitySetForJoinTarget(QueryJoin join, IDictionary<ConstraintTokenDescriptor, object> paramVals, QueryConstructionContext context)
		{
			EntitySetDescriptor entitySet = EntitySetFor(join.Id, join.EntityType, context);
			entitySet.IsCardinalityMultiple = join.Relationship.IsCardinalityMultiple;
			string conditionalExpr = Utils.Format(join.Expression, paramVals, CommonXQueryUtils.TokenTransform);
			AddConditionalExprTo(entitySet, conditionalExpr);
			return entitySet;
		}

		/// <summary>
		/// Probes ids in turn: the candidate, then candidate1, candidate2 and so on, until one is
		/// free or an existing set can be reused. For example, if "a" is taken and cannot be reused
		/// and "a1" is free, a new set "a1" is returned. A new set is not added to
		/// TargetConstrainingSets here; callers insert it themselves.
		/// </summary>
		private static EntitySetDescriptor EntitySetFor(string entitySetIdCandidate, Type entityType, string setDefExpr, QueryConstructionContext context)
		{
			EntitySetDescriptor conditional;
			List<EntitySetDescriptor> entitySets = context.Query.TargetConstrainingSets;
			string returnTag = entitySetIdCandidate;
			// ensures that we use a unique tag for each doc collection var
			int i = 1;
			while ((conditional = LookupEntitySetById(entitySets, returnTag)) != null)
			{
				// if the colliding entity-conditional's constraint is in the same ORed set - and derives from the same parent
				// then reuse it rather than create a duplicate..
				if (ExistingEntitySetApplies(conditional, context.Constraint, setDefExpr))
				{
					// Reuse requires the constraint's parent to be a composite. Any conditions
					// already on the reused set are wrapped as a sub-expression, and the parent's
					// conjoiner is applied to them.
					CompositeConstraintInternal compositeParent = (CompositeConstraintInternal) context.Constraint.ParentConstraint;
					TurnConditionalIntoComposite(conditional);
					conditional.Conditional.Conjoiner = compositeParent.Conjoiner;
					return conditional;
				}

				returnTag = string.Format("{0}{1}", entitySetIdCandidate, i++);
			}
			// if there is no entity conditional, create a new conditional..
			conditional = EntitySetDescriptor.NewInstance(returnTag, entityType);
			conditional.Owner = context.Query;
			conditional.Constraint = context.Constraint;
			if (!String.IsNullOrEmpty(setDefExpr)) {
				conditional.Expr = setDefExpr;
			}
			return conditional;
		}

		/// <summary>
		/// A set applies only to a conjoined twin of its original constraint, and only when the new
		/// definition is empty or is exactly the same as the existing one.
		/// </summary>
		private static bool ExistingEntitySetApplies(EntitySetDescriptor existingSet, ConstraintInternal constraintBeingProcessed, string newSetDefExpr)
		{
			if (!Utils.AreConjoinedTwins(existingSet.Constraint, constraintBeingProcessed)) {
				return false;
			}
			return (String.IsNullOrEmpty(newSetDefExpr) || existingSet.Expr == newSetDefExpr);
		}

		private static EntitySetDescriptor EntitySetFor(string entitySetIdCandidate, Type entityType, QueryConstructionContext context)
		{
			string setDefExpr = null;
			return EntitySetFor(entitySetIdCandidate, entityType, setDefExpr, context);
		}

		/// <summary>
		/// A linear scan that returns the first set with a matching id, or null when none matches.
		/// </summary>
		private static EntitySetDescriptor LookupEntitySetById(List<EntitySetDescriptor> conditionals, string entitySetId)
		{
			foreach (EntitySetDescriptor conditional in conditionals) {
				if (conditional.Id == entitySetId) {
					return conditional;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the alias of the last relationship's target type. Return properties for
		/// relational constraints use it as their provider id.
		/// </summary>
		private static string TargetProviderIdFor(RelationalConstraintInternal constraint)
		{
			ConstraintSpaceInternal constraintSpace = constraint.SearchService.ConstraintSpace;
			TypeRelationDescriptor relationship = constraint.TypeRelationSpec[constraint.TypeRelationSpec.Count - 1];
			string relTargetEntityType = constraintSpace.DescriptorFor(relationship.RelationshipTarget).Alias;
			return relTargetEntityType;
		}

		private static void AddQueryConditional(ObjectIdentityConstraintInternal constraint, ConditionalExpr context)
		{
			if (!(constraint.Target is ManagedObject))
			{
				throw new NotImplementedException("Can only handle ManagedObject target for now");
			}
			ManagedObject target = (ManagedObject) constraint.Target;
			string value = string.Format("@id=\"{0}\" and @sourceId=\"{1}\"", target.Id, target.ServerUuid);
			context.Expr = value;
			context.EntityType = Utils.SearchTargetType(constraint);
		}

		/// <summary>
		/// Only Match, Equals and NotEquals are handled; every other operator reaches the
		/// NotImplementedException.
		/// </summary>
		private static void AddQueryConditional(SimplePropertyConstraintInternal constraint, ConditionalExpr context)
		{
			// handle text-search as a special case
			if (constraint.ComparisonOperator == ComparisonOperator.Match)
			{
				AddQueryConditionalForTextualConstraint(constraint, context);
				return;
			}

			string binaryOp = ToBinaryOpQueryExpr(constraint.ComparisonOperator);

			if (binaryOp != null)
			{
				context.Expr = ToQueryConditionalForBinaryOpConstraint(constraint, binaryOp);
				context.EntityType = Utils.SearchTargetType(constraint);
			}
			else
			{
				// if the binaryOp check didn't handle it, nothing else will!
				throw new NotImplementedException("Simple property constraint case not implemented: " + binaryOp);
			}
		}

		/// <summary>
		/// Only the first comparative value is used. Enums go through the type domain converter,
		/// and any other value uses ToString. For example, property expression p, operator "=" and
		/// value a"b give p="a&amp;quot;b". If the property has no descriptor, the method returns
		/// null.
		/// </summary>
		private static string ToQueryConditionalForBinaryOpConstraint(SimplePropertyConstraintInternal constraint, string binaryOp)
		{
			SearchServiceInternal searchService = constraint.SearchService;
			Diagnostics diag = searchService.StartupService.VIDebug;
			ConstraintSpaceInternal typeSrv = searchService.ConstraintSpace;
			QueryExpressionDictionary qeDictionary = searchService.QueryExpressionDictionary;

			diag.Assert(constraint.ComparativeValues.Length > 0, "Unexpected value for the param");
			object value = constraint.ComparativeValues[0];
			string propValue;
			if (value is Enum)
			{
				VmomiSupport.Service startupService = searchService.StartupService;
				propValue = startupService.TypeDomainConverter.ToVmodlEnum(value);
			}
			else
			{
				propValue = value.ToString();
			}
			if (propValue != null) {
				// Ampersands are escaped before quotes so that the "&" in "&quot;" is not escaped
				// a second time. The value ends up inside a double-quoted literal, for example
				// name="a&amp;b".
				propValue = propValue.Replace("&", "&amp;").Replace("\"", "&quot;");
			}
			PropertyDescriptor propertyDescriptor = typeSrv.PropertyDescriptorFor(constraint.ObjectProperty);
			if (propertyDescriptor == null) {
				return null;
			}
			string propertyExpr = qeDictionary[propertyDescriptor, QLang.OptimizedXQuery];
			string value_1 = string.Format("{0}{1}\"{2}\"", propertyExpr, binaryOp, propValue);
			return value_1;
		}

		/// <summary>
		/// Returns null for operators that have no binary form, and the caller treats that null as
		/// unsupported.
		/// </summary>
		private static string ToBinaryOpQueryExpr(ComparisonOperator comparisonOperator)
		{
			switch (comparisonOperator)
			{
				case ComparisonOperator.Equals:
					return "=";
				case ComparisonOperator.NotEquals:
					return "!=";
				default:
					break;
			}
			return null;
		}

		/// <summary>
		/// Turns the context into an Or of one sub-expression per distinct property expression.
		/// Each sub-expression fills ExprFormat, with {0} as the property expression and {1} as the
		/// keyword text.
		/// </summary>
		private static void AddQueryConditionalForTextualConstraint(SimplePropertyConstraintInternal constraint, ConditionalExpr context)
		{
			SearchServiceInternal searchService = constraint.SearchService;
			Diagnostics diag = searchService.StartupService.VIDebug;
			Type searchTarget = constraint.SearchTarget;
			ConstraintSpaceInternal typeSrv = searchService.ConstraintSpace;
			QueryExpressionDictionary qeDictionary = searchService.QueryExpressionDictionary;
			string docSetId = Utils.DefaultTargetId;
			// The cast below relies on the first comparative value being a string.
			diag.Assert(constraint.ComparativeValues.Length > 0 && constraint.ComparativeValues[0] is String, "Unexpected value type for the param");
			string textValue = (string) constraint.ComparativeValues[0];
			TextSearchInfo textSearchInfo = CommonXQueryUtils.ToTextSearchInfo(textValue);
			ReadOnlyList<PropertyDescriptorInternal> propertiesToSearch = typeSrv.TextSearchProperties(searchTarget);
			context.Conjoiner = ConstraintConjoiner.Or;
			Set<string> propertiesSearched = new Set<string>(propertiesToSearch.Count);
			foreach (PropertyDescriptorInternal propertyDescriptor in propertiesToSearch) {
				string propertyExpr = qeDictionary[propertyDescriptor, QLang.OptimizedXQuery];
				// De-duping the exprs we construct queries for
				if (!propertiesSearched.Contains(propertyExpr))
				{
					string query = string.Format(textSearchInfo.ExprFormat,
						propertyExpr,
						textSearchInfo.KeywordText);
					ConditionalExpr subExpr = new ConditionalExpr();
					subExpr.Expr = query;
					context.AddSubExpr(subExpr);
					propertiesSearched.Add(propertyExpr);
				}
			}
		}

		/// <summary>
		/// Default return properties go into the provider map first. Properties that were
		/// explicitly requested are then added under the default target provider, and the map is
		/// rendered inside the item element together with an entityId element.
		/// </summary>
		private static string ToReturnClause(ConstraintInternal constraint, IList<PropertyPath> expresslyRequestedProps)
		{
			ConstraintDescriptorInternal constraintDescriptor = constraint.Spec;
			ConstraintSpaceInternal typeSrv = constraintDescriptor.Owner.ConstraintSpace;
			string returnTag = Utils.CsTypeToWsdlName(constraintDescriptor.SearchTarget);
			Dictionary<PropertyProviderInfo, List<PropertyDescriptor>> propsByProvider = new Dictionary<PropertyProviderInfo, List<PropertyDescriptor>>();
			AddDefaultReturnProps(constraint, propsByProvider);
			AddPropertiesToProviderMap(expresslyRequestedProps, propsByProvider, typeSrv);
			string returnPropsClause = ToPropertyListQueryFragment(propsByProvider, constraintDescriptor);
			// In string.Format, doubled braces produce literal braces, so the XQuery receives the
			// enclosed expression {data($T/@id)}.
			string entityIdClause = string.Format("<entityId>{{data(${0}/@id)}}</entityId> ", Utils.DefaultTargetId);
			string returnClause = string.Format(ReturnClauseFormat, Utils.DefaultTargetId, returnPropsClause, entityIdClause);
			return returnClause;
		}

		/// <summary>
		/// {0} is the iteration variable's id, {1} the property groups and {2} the entityId
		/// element; the doubled braces become XQuery enclosed expressions after formatting.
		/// </summary>
		private static string ReturnClauseFormat = "return <item type=\"{{data(${0}/@type)}}\" id=\"{{data(${0}/@id)}}\" sourceId=\"{{data(${0}/@sourceId)}}\">{1}{2}</item>";

		/// <summary>
		/// For a composite, the default properties of its direct nested constraints are added. Any
		/// nested constraint is treated as a leaf at this step, and the composite's own descriptor
		/// is not consulted.
		/// </summary>
		private static void AddDefaultReturnProps(ConstraintInternal constraint, Dictionary<PropertyProviderInfo, List<PropertyDescriptor>> propsByProvider)
		{
			if (constraint is CompositeConstraintInternal) {
				CompositeConstraint compositeConstraint = (CompositeConstraint)constraint;
				foreach (Constraint nestedConstraintBase in compositeConstraint.NestedConstraints) {
					if (nestedConstraintBase is ConstraintInternal) {
						AddDefaultReturnPropsForLeafConstraint((ConstraintInternal)nestedConstraintBase, propsByProvider);
					}
				}
			} else {
				AddDefaultReturnPropsForLeafConstraint(constraint, propsByProvider);
			}
		}

		/// <summary>
		/// Groups each default return property under its provider. For a relational constraint,
		/// properties whose provider is the default target are reassigned to the relationship
		/// target's alias.
		/// </summary>
		private static void AddDefaultReturnPropsForLeafConstraint(ConstraintInternal constraint, Dictionary<PropertyProviderInfo, List<PropertyDescriptor>> propsByProvider)
		{
			ConstraintDescriptorInternal descriptor = constraint.Spec;
			ConstraintSpaceInternal typeSrv = descriptor.Owner.ConstraintSpace;
			string relationParentProvider = null;
			if (constraint is RelationalConstraintInternal)
			{
				RelationalConstraintInternal relationalConstraint = (RelationalConstraintInternal)constraint;
				relationParentProvider = TargetProviderIdFor(relationalConstraint);
			}
			foreach (ReturnPropertySpecInternal prop in descriptor.DefaultReturnProperties) {
				PropertyProviderInfo providerInfo = new PropertyProviderInfo();
				if (relationParentProvider != null && prop.ProviderId == Utils.DefaultTargetId) {
					providerInfo.Id = relationParentProvider;
				} else {
					providerInfo.Id = prop.ProviderId;
				}
				providerInfo.PropertyDescriptor = prop.PropertyDescriptor;
				// Lists are created on first use, so several properties under the same provider
				// key accumulate in one list.
				if (!propsByProvider.ContainsKey(providerInfo)) {
					propsByProvider[providerInfo] = new List<PropertyDescriptor>(1);
				}
				propsByProvider[providerInfo].Add(prop.PropertyDescriptor);
			}
		}

		/// <summary>
		/// Every requested path is attributed to the default target provider and resolved to a
		/// descriptor through the constraint space.
		/// </summary>
		private static void AddPropertiesToProviderMap(IList<PropertyPath> propPaths, Dictionary<PropertyProviderInfo, List<PropertyDescriptor>> propsByProvider, ConstraintSpaceInternal constraintSpace)
		{
			PropertyProviderInfo providerInfo = new PropertyProviderInfo();
			providerInfo.Id = Utils.DefaultTargetId;
			foreach (PropertyPath property in propPaths) {
				PropertyDescriptor prop = constraintSpace.PropertyDescriptorFor(property);
				providerInfo.PropertyDescriptor = prop;
				if (!propsByProvider.ContainsKey(providerInfo)) {
					propsByProvider[providerInfo] = new List<PropertyDescriptor>(1);
				}
				propsByProvider[providerInfo].Add(prop);
			}
		}

		/// <summary>
		/// Emits one group element per provider with a non-empty list, and the properties inside
		/// it. A property whose qualified XPath was already emitted in any earlier group is
		/// skipped, but its group tags are still written.
		/// </summary>
		private static string ToPropertyListQueryFragment(Dictionary<PropertyProviderInfo, List<PropertyDescriptor>> propsByProvider, ConstraintDescriptorInternal descriptor)
		{
			QueryExpressionDictionary qeDictionary = descriptor.Owner.QueryExpressionDictionary;
			Set<string> alreadyReturnedProps = new Set<string>();
			string xqfrag = string.Empty;
			foreach (PropertyProviderInfo providerInfo in propsByProvider.Keys) {
				List<PropertyDescriptor> propertyList = propsByProvider[providerInfo];
				if (propertyList.Count == 0) {
					continue;
				}
				string entityAsGroupNode = CommonXQueryUtils.PropertyGroupTagNameFor(providerInfo, descriptor);
				string providerIdAttr = null;
				string providerTypeAttr = null;
				Type providerType = providerInfo.PropertyDescriptor.ProviderType;
				if (typeof(ManagedObject).IsAssignableFrom(providerType)) {
					// the -metadata type returns the XML-Schema type, while the .eResults entity tags require wsdl types..
					providerIdAttr = string.Format("{{data(${0}/@id)}}", providerInfo.Id);
					providerTypeAttr = string.Format("{{data(${0}/@type)}}", providerInfo.Id);
				}
				xqfrag += CommonXQueryUtils.PropertyGroupTagFor(entityAsGroupNode, providerIdAttr, providerTypeAttr);
				foreach (PropertyDescriptor prop in propertyList) {
					string propExpr = qeDictionary[prop, QLang.OptimizedXQuery];
					propExpr = CommonXQueryUtils.ToQualifiedXPath(providerInfo.Id, propExpr);
					if (!alreadyReturnedProps.Contains(propExpr)) {
						string propTagName = prop.Name;
						// Each property is written as <Name>{data(expr)}</Name>, followed by two
						// spaces; the doubled braces again leave literal XQuery braces.
						xqfrag += string.Format("<{0}>{{data({1})}}</{0}>  ", propTagName, propExpr);
						alreadyReturnedProps.Add(propExpr);
					}
				}
				xqfrag += CommonXQueryUtils.NodeEndTag(entityAsGroupNode);
			}
			return xqfrag;
		}
	}
}
