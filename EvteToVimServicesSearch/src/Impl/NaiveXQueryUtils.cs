/*
 * Translates an internal constraint tree plus a response spec into one naive XQuery string over
 * /doc elements. ToQuery joins three parts in FLWOR order: for clauses gathered from the whole
 * tree into one deduplicating set, a where condition from a recursive translation of the same
 * tree, and a return element with default and requested properties grouped by provider. Fragments
 * are written against the variable named by Utils.DefaultTargetId; relational constraints and
 * query joins rename it to the alias or join id they bind, and the three parts must agree on those
 * renamings.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VirtualInfrastructure;
using VirtualInfrastructure.Utils;

using EvteTo.VimServices.Query;

namespace EvteTo.VimServices.Search.Impl {
   [SuppressMessage("Microsoft.Maintainability", "CA1506")]
   internal class NaiveXQueryUtils {

      /// <summary>
      /// This is a naive implementation that requires the docs to be retrieved from the Inventory.
      /// We'll replace it when the provider support becomes available.
      /// </summary>
      internal static string ToQuery(QuerySpecInternal querySpec, ResponseSpec resultsSpec) {
         var constraint = querySpec.Constraint;
         var reqdProps = resultsSpec.PropertiesToRetrieve;
         var iterationClause = ToIterationClause(constraint);
         var whereClause = ToWhereClause(constraint);
         var resubClause = ToReturnClause(constraint, reqdProps);
         // XQuery fixes this order: every for binding, then the where test, then the return
         // constructor.
         string query = string.Format(
 "{0} {1} {2}", iterationClause, whereClause, resubClause);
         // This inspects the assembled query text, so it must run after the three clauses are
         // joined; the definitions it returns go in front of the body.
         string functionDefinitions = CommonXQueryUtils.FunctionDefinitionsIfApplicable(query);
         query = string.Format("{0} {1}", functionDefinitions, query);
         return query;
      }

      static string ToIterationClause(ConstraintInternal constraint) {

         // One set is shared by the whole recursive walk, so a binding needed by several
         // constraints, such as two leaves over the same type, is emitted once.
         var clauses = new Set<string>(1);
         AddIterationClausesFor(constraint, clauses);
         string query = string.Join("  ", clauses.ToArray());
         // Parameter tokens are resolved once on the joined text, after every clause exists.
         query = Utils.ResolveParamTokens(
            query, constraint, LanguageId.NaiveXQuery, new Transformation<string>(CommonXQueryUtils.TokenTransform));
         return query;
      }
      
      /// <summary>
      /// Returns only the clauses that this call and its descendants newly added to the shared set;
      /// the relational overload relies on that list to see which bindings a nested constraint
      /// introduced. Composites recurse into each child with the same set; relational constraints
      /// use their own overload; anything else is a leaf.
      /// </summary>
      static List<string> AddIterationClausesFor(ConstraintInternal constraint, Set<string> clauses) {
         var d = constraint.SearchService.StartupService.VIDebug;
         if (constraint is CompositeConstraintInternal) {
            var cc = (CompositeConstraintInternal)constraint;
            var ih = new List<string>(2);
            foreach (Constraint c in cc.NestedConstraints) {
               ConstraintInternal nci = (ConstraintInternal)c;
               d.Assert(nci != null, "External impl's of Constraint not yet supported");
               var nhStrs = AddIterationClausesFor(nci, clauses);
               ih.AddRange(nhStrs);
            }
            return ih;
         }
         if (constraint is RelationalConstraintInternal) {
            return AddIterationClausesFor((RelationalConstraintInternal)constraint, clauses);
         }
         return AddIterationClausesForLeafConstraint(constraint, clauses);
      }

      /// <summary>
      /// Binds the constraint's own target, then walks TypeRelationSpec as a chain of hops. Each
      /// hop's expression is written against $DefaultTargetId, rewritten to the alias bound by the
      /// previous hop, and bound to the alias of its target. Example with targets aliased p then q:
      /// the first hop keeps DefaultTargetId and binds $p; the second has DefaultTargetId replaced
      /// by p and binds $q.
      /// </summary>
      static List<string> AddIterationClausesFor(RelationalConstraintInternal constraint, Set<string> clauses) {
         var csDef = constraint.SearchService.ConstraintSpace;
         var queryExprDict = constraint.SearchService.QueryExpressionDictionary;
         var ih = new List<string>(2);
         AddIterationClausesForLeafConstraint(constraint, clauses);
         var lastDocId = Utils.DefaultTargetId;
         foreach (var trel in constraint.TypeRelationSpec) {
            var thisAlias = csDef.DescriptorFor(trel.RelationshipTarget).Alias;
            var constraintStr = queryExprDict[trel, LanguageId.NaiveXQuery];
            constraintStr = constraintStr.Replace("$" + Utils.DefaultTargetId, "$" + lastDocId);
            
            var clauseStr = ToIterationClause(thisAlias, constraintStr);
            if (!clauses.Contains(clauseStr)) {
               clauses.Add(clauseStr);
               ih.Add(clauseStr);
            }
            // The alias advances even when the clause is already present, since that clause
            // already binds this alias.
            lastDocId = thisAlias;
         }
         {
         var d = constraint.SearchService.StartupService.VIDebug;
         d.Assert(constraint.NestedConstraint is ConstraintInternal, "External impl's of Constraint not yet supported");
         ConstraintInternal nci = (ConstraintInternal)constraint.NestedConstraint;
         // A fresh set makes the nested constraint report every binding it needs, even ones
         // already in the outer set, which filters them below.
         var sel = new Set<string>();
         var nhStrs = AddIterationClausesFor(nci, sel);
         // Index 0 is skipped: for a leaf nested constraint it is that leaf's own for over
         // $DefaultTargetId, which the last hop's alias already stands for. The rest, such as
         // query-join bindings, are renamed onto that alias; with no hops the rename changes
         // nothing.
         for (int ii = 1; ii < nhStrs.Count; ++ii) {
            string s = nhStrs[ii];
            string ss = s.Replace("$" + Utils.DefaultTargetId, "$" + lastDocId);
            if (!clauses.Contains(ss)) {
               clauses.Add(ss);
               ih.Add(ss);
            }
         }
         }
// The leaf bindings added at the start are in the shared set but not in this list, because that
// call's result is discarded.
return ih;
      }

      /// <summary>
      /// Binds the search target type to $DefaultTargetId, then follows the descriptor's QueryJoins
      /// as a chain in which each join is expressed relative to the previous join's id and binds
      /// its own. With null QueryJoins only the first binding is made.
      /// </summary>
      static List<string> AddIterationClausesForLeafConstraint(ConstraintInternal constraint, Set<string> clauses) {
         var csDescriptor = constraint.Spec;
         var queryExprDict = constraint.SearchService.QueryExpressionDictionary;
         var hints = new List<string>(1);
         var type = constraint.SearchTarget;
         var iteratorId = Utils.DefaultTargetId;
         var iterationStr = ToIterationClause(iteratorId, type, queryExprDict);
         if (!clauses.Contains(iterationStr)) {
            clauses.Add(iterationStr);
            hints.Add(iterationStr);
         }
         ReadOnlyList<QueryJoin> qJoins = csDescriptor.QueryJoins;
         if (qJoins == null) {
            return hints;
         }
         string docIdJoiningWith = iteratorId;
         string docIdJoined;
         foreach (QueryJoin expr in qJoins) {
            iterationStr = ToIterationClause(expr, docIdJoiningWith, out docIdJoined);
            // The chain advances even when the clause is a duplicate. Example: joins with ids a
            // then b bind $a over an expression on $DefaultTargetId and $b over an expression on
            // $a.
            docIdJoiningWith = docIdJoined;
            if (!clauses.Contains(iterationStr)) {
               clauses.Add(iterationStr);
               hints.Add(iterationStr);
            }
         }
         return hints;
      }

      /// <summary>
      /// If the relationship has a naive XQuery expression, the join's Id ranges over it with
      /// $DefaultTargetId redirected to the document joined with; if it is null or empty, the Id
      /// ranges over every document of EntityType, unlinked from the previous document.
      /// </summary>
      static string ToIterationClause(QueryJoin queryJoin, string docIdJoiningWith, out string docIdJoined) {
         docIdJoined = queryJoin.Id;
         ConstraintDescriptorInternal constraintDescriptor = queryJoin.ConstraintDescriptor;
         var queryExprDict = constraintDescriptor.Owner.QueryExpressionDictionary;
         TypeRelationDescriptorInternal cspJoin = queryJoin.Relationship;
         var relStr = queryExprDict[cspJoin, LanguageId.NaiveXQuery];
         if (!string.IsNullOrEmpty(relStr)) {
            relStr = relStr.Replace("$" + Utils.DefaultTargetId, "$" + docIdJoiningWith);
            return ToIterationClause(docIdJoined, relStr);
         }
         return ToIterationClause(docIdJoined, queryJoin.EntityType, queryExprDict);
      }

      /// <param name="constraintDefiningType">Null implies no constraint on the type</param>
      static string ToIterationClause(string iteratorId, Type constraintDefiningType,
                                      QueryExpressionDictionary exprDictionary) {
         SearchServiceInternal searchService = exprDictionary.SearchService;
         // With a null or object type the variable ranges over every /doc element; otherwise the
         // path is narrowed to documents of that type.
         var scopeDefinition = "/doc";
         if (constraintDefiningType != null && constraintDefiningType != typeof(object)) {
            scopeDefinition = CommonXQueryUtils.TypeMatchingDocsExpr(
               scopeDefinition, constraintDefiningType, searchService);
         }
         return ToIterationClause(iteratorId, scopeDefinition);
      }

      static string ToIterationClause(string iteratorId, string scopeDefinition) {
         // Example: iteratorId p and scope /doc give "for $p in /doc" and a newline.
         return string.Format("for ${0} in {1}\n", iteratorId, scopeDefinition);
      }
      
      static string ToWhereClause(ConstraintInternal constraint) {
         string conditionalToDocsScopedOnType = ToXQueryConditional(constraint);
         var whereClause = string.Format("where {0}", conditionalToDocsScopedOnType);
         return whereClause;
      }

      /// <remarks>
      /// This currently works like a glorified visitor but we'll work this towards the use of an
      /// object truly implementing the Visitor pattern.
      /// </remarks> 
      static string ToXQueryConditional(ConstraintInternal constraint) {
         var d = constraint.SearchService.StartupService.VIDebug;
         if (constraint is CompositeConstraintInternal) {
            return ToXQueryConditional((CompositeConstraintInternal)constraint);
         }
         if (constraint is RelationalConstraintInternal) {
            return ToXQueryConditional((RelationalConstraintInternal)constraint);
         }
         return QueryConditionalForLeafConstraint(constraint);
      }

      /// <summary>
      /// Each child is translated and parenthesized, and the pieces are joined by the conjoiner.
      /// Example: children a, b, c under And give "(a) and (b) and (c)"; one child gives "(a)".
      /// </summary>
      static string ToXQueryConditional(CompositeConstraintInternal constraint) {
         var d = constraint.SearchService.StartupService.VIDebug;
         var nestedExprs = new string[constraint.NestedConstraints.Length];
         int ii = 0;
         foreach (Constraint c in constraint.NestedConstraints) {
            d.Assert(c is ConstraintInternal, "External impl's of Constraint not yet supported");
            nestedExprs[ii++] = ToXQueryConditional((ConstraintInternal)c);
         }
         var join = ") " + ToXQuery(constraint.Conjoiner) + " (";
         return "(" + string.Join(join, nestedExprs) + ")";
      }

      /// <summary>
      /// The nested condition uses $DefaultTargetId; when there are hops that variable is renamed
      /// to the last hop's alias, where the iteration clauses bound the nested target. With no hops
      /// it is returned unchanged.
      /// </summary>
      static string ToXQueryConditional(RelationalConstraintInternal constraint) {
         string unqualifiedCondStr = ToXQueryConditional((ConstraintInternal)constraint.NestedConstraint);
         if (constraint.TypeRelationSpec.Count == 0) {
            return unqualifiedCondStr;
         }
         var targetProviderId = TargetProviderIdFor(constraint);
         string conditionalToDocsScopedOnType
            = unqualifiedCondStr.Replace("$" + Utils.DefaultTargetId, "$" + targetProviderId);
         return conditionalToDocsScopedOnType;
      }

      static string TargetProviderIdFor(RelationalConstraintInternal constraint) {
         var csDef = constraint.SearchService.ConstraintSpace;
         var specRel = (constraint.TypeRelationSpec[constraint.TypeRelationSpec.Count - 1]);
         string type = csDef.DescriptorFor(specRel.RelationshipTarget).Alias;
         return type;
      }

      /// <summary>
      /// Leaves other than simple-property and identity constraints use their descriptor's
      /// template: parameter values are first resolved to their own query expressions, then
      /// substituted through the token transform.
      /// </summary>
      static string QueryConditionalForLeafConstraint(ConstraintInternal constraint) {
         if (constraint is SimplePropertyConstraintInternal) {
            return ToQueryConditional((SimplePropertyConstraintInternal)constraint);
         }
         if (constraint is ObjectIdentityConstraintInternal) {
            return ToQueryConditional((ObjectIdentityConstraintInternal)constraint);
         }
         ConstraintDescriptorInternal csDescriptor = constraint.Spec;
         QueryExpressionDictionary queryExprDict = csDescriptor.Owner.QueryExpressionDictionary;
         var paramValues = constraint.ParamValues;
         paramValues = Utils.ResolveQueryExpressions(paramValues, queryExprDict, LanguageId.NaiveXQuery);
         string xpath2stepsStr = queryExprDict[csDescriptor, LanguageId.NaiveXQuery];
         string resolvedXPathSteps = Utils.Format(xpath2stepsStr, paramValues,
                                                  new Transformation<string>(CommonXQueryUtils.TokenTransform));
         return resolvedXPathSteps;
      }

      /// <remarks>
      /// This refers to the "sourceId" attribute of a <Doc> element, so can only work
      /// if the target of the constraint is a ManagedObject.
      /// When the provider type supports it (2.0), we'll use it here instead, so this
      /// limitation will be removed too.
      /// </remarks>
      static string ToQueryConditional(ObjectIdentityConstraintInternal constraint) {
         // The condition compares the document's @id, @sourceId and @type with the object's Id,
         // ServerUuid and dictionary type name, so only a ManagedObject target can be matched.
         if (!(constraint.Target is ManagedObject)) {
            throw new NotImplementedException("Can only handle ManagedObject target for now");
         }
         var mo = (ManagedObject)constraint.Target;
         string target = Utils.DefaultTargetId;
         QueryExpressionDictionary queryExprDict = constraint.Spec.Owner.QueryExpressionDictionary;
         var type = queryExprDict[mo.GetType(), LanguageId.NaiveXQuery];
         var iofstr = string.Format("${0}/@id=\"{1}\" and ${0}/@sourceId=\"{2}\" and ${0}/@type=\"{3}\"",
                                    target, mo.Id, mo.ServerUuid, type);
         return iofstr;
      }

      static string ToQueryConditional(SimplePropertyConstraintInternal constraint) {
         // Match becomes a text search, Equals and NotEquals a binary comparison; any other
         // operator reaches the exception below.
         if (constraint.ComparisonOperator == ComparisonOperator.Match) {
            return ToQueryConditionalForTextualConstraint(constraint);
         }
         #region Not handling TEXTUAL constraints
         var binaryOp = ToBinaryOpQueryExpr(constraint.ComparisonOperator);
         if (binaryOp != null) {
            return ToQueryConditionalForBinaryOpConstraint(constraint, binaryOp);
         }
         #endregion
         throw new NotImplementedException("Simple property constraint case not implemented");
      }

      /// <summary>
      /// Uses only the first comparative value; enums go through the TypeDomainConverter, other
      /// values through ToString. Returns null when the constraint space has no descriptor for the
      /// property.
      /// </summary>
      static string ToQueryConditionalForBinaryOpConstraint(
         SimplePropertyConstraintInternal constraint,
         string binaryOp) {
         #region Get the pieces
         var searchService = constraint.SearchService;
         var d = searchService.StartupService.VIDebug;
         var searchTarget = constraint.SearchTarget;
         ConstraintSpaceInternal cspDef = searchService.ConstraintSpace;
         QueryExpressionDictionary queryExprDict = searchService.QueryExpressionDictionary;
         string target = Utils.DefaultTargetId;
         d.Assert(constraint.ComparativeValues.Length > 0, "Unexpected value for the param");
         object param = constraint.ComparativeValues[0];
         string value;
         if (param is Enum) {
            VmomiSupport.Service ss = searchService.StartupService;
            value = ss.TypeDomainConverter.ToVmodlEnum(param);
         } else {
            value = param.ToString();
         }
         #endregion
         PropertyDescriptor descriptor = cspDef.PropertyDescriptorFor(constraint.ObjectProperty);
         if (descriptor == null) {
            return null;
         }
         var prop = queryExprDict[descriptor, LanguageId.NaiveXQuery];
         // Example: property expression name, operator = and value a"b give the target variable
         // followed by /name="a""b".
         var prop_op_val = string.Format("${0}/{1}{2}\"{3}\"", target, prop, binaryOp,
                                         EscapeXQueryStringLiteral(value));
         return prop_op_val;
      }

      /// <summary>
      /// The value sits in a double-quoted XQuery string literal, where a quote is written twice
      /// and an ampersand would begin an entity reference. Example: Tom &amp; "Jerry" becomes Tom
      /// &amp;amp; ""Jerry"". Null is returned unchanged.
      /// </summary>
      static string EscapeXQueryStringLiteral(string value) {
         if (value == null) {
            return value;
         }
         return value.Replace("&", "&amp;").Replace("\"", "\"\"");
      }

      /// <summary>
      /// Null tells the caller the operator has no binary form here.
      /// </summary>
      static string ToBinaryOpQueryExpr(ComparisonOperator comparisonOperator) {
         switch (comparisonOperator) {
         case ComparisonOperator.Equals:
            return "=";
         case ComparisonOperator.NotEquals:
            return "!=";
         }
         return null;
      }

      /// <summary>
      /// The first comparative value must be a string, turned into a format and keyword. One
      /// condition is built per text-search property of the target and joined with "or", so a match
      /// in any property selects the document. Descriptors with the same XPath yield one condition;
      /// with no properties the result is empty.
      /// </summary>
      static string ToQueryConditionalForTextualConstraint(SimplePropertyConstraintInternal constraint) {
         #region Getting the pieces
         var searchService = constraint.SearchService;
         var d = searchService.StartupService.VIDebug;
         var searchTarget = constraint.SearchTarget;
         ConstraintSpaceInternal cspDef = searchService.ConstraintSpace;
         QueryExpressionDictionary queryExprDict = searchService.QueryExpressionDictionary;
         string target = Utils.DefaultTargetId;
         d.Assert(constraint.ComparativeValues.Length > 0 && constraint.ComparativeValues[0] is string,
                  "Unexpected value type for the param");
         string paramValue = (string)constraint.ComparativeValues[0];
         var tsInfo = CommonXQueryUtils.ToTextSearchInfo(paramValue);
         ReadOnlyList<PropertyDescriptorInternal> tsProps = cspDef.TextSearchProperties(searchTarget);
         #endregion
         #region Using the pieces
         var conds = new List<string>(tsProps.Count);
         var propsSoFar = new Set<string>(tsProps.Count);
         foreach (PropertyDescriptorInternal descriptor in tsProps) {
            string propExpr = queryExprDict[descriptor, LanguageId.NaiveXQuery];
            string xpath = string.Format("${0}/{1}", target, propExpr);
            if (propsSoFar.Contains(xpath)) continue;
            string xcond = string.Format(tsInfo.ExprFormat, xpath, tsInfo.KeywordText);
            conds.Add(xcond);
            propsSoFar.Add(xpath);
         }
         string queryConditional = string.Join(" or ", conds.ToArray());
         return queryConditional;
         #endregion
      }

      static string ToXQuery(ConstraintConjoiner conjoiner) {
         switch (conjoiner) {
         case ConstraintConjoiner.And:
            return "and";
         case ConstraintConjoiner.Or:
            return "or";
         }
         return null;
      }



      static string ReturnClauseFormat
         = "return <item type=\"{{data(${0}/@type)}}\" id=\"{{data(${0}/@id)}}\" sourceId=\"{{data(${0}/@sourceId)}}\">{1}{2}</item>";

      static string ToReturnClause(ConstraintInternal constraint,
                                   IList<PropertyPath> expresslyRequestedProps) {
         ConstraintDescriptorInternal descriptor = constraint.Spec;
         ConstraintSpaceInternal csp = descriptor.Owner.ConstraintSpace;
         Utils.CsTypeToWsdlName(descriptor.SearchTarget);
         var propsByProvider = new Dictionary<PropertyProviderInfo, List<PropertyDescriptor>>();
         
         AddDefaultReturnProps(constraint, propsByProvider);
         AddPropertiesToProviderMap(expresslyRequestedProps, propsByProvider, csp);
         var propQueryStr = ToPropertyListQueryFragment(propsByProvider, descriptor);
         var attribsFrag = string.Format("<entityId>{{data(${0}/@id)}}</entityId> ",
            Utils.DefaultTargetId);
         var retStr = string.Format(ReturnClauseFormat, Utils.DefaultTargetId, propQueryStr, attribsFrag);
         return retStr;
      }

      /// <summary>
      /// A composite gathers its direct children's defaults, skipping children that are not
      /// ConstraintInternal; a composite child contributes its own descriptor's defaults without
      /// further recursion.
      /// </summary>
      static void AddDefaultReturnProps(ConstraintInternal constraint,
                                        Dictionary<PropertyProviderInfo, List<PropertyDescriptor>> propsByProvider) {
         if (constraint is CompositeConstraintInternal) {
            var cc = (CompositeConstraint)constraint;
            foreach (Constraint nc in cc.NestedConstraints) {
               if (nc is ConstraintInternal) {
                  AddDefaultReturnPropsForLeafConstraint((ConstraintInternal)nc,  propsByProvider);
               }
            }
            return;
         }
         AddDefaultReturnPropsForLeafConstraint(constraint,  propsByProvider);
      }
      
      /// <summary>
      /// For a relational constraint with hops, defaults aimed at DefaultTargetId move to the last
      /// hop's alias, where the query binds the target; other providers keep their id.
      /// </summary>
      static void AddDefaultReturnPropsForLeafConstraint(ConstraintInternal constraint,
                                        Dictionary<PropertyProviderInfo, List<PropertyDescriptor>> propsByProvider) {
         ConstraintDescriptorInternal descriptor = constraint.Spec;
         object csp = descriptor.Owner.ConstraintSpace;
         string providerId = null;
         if (constraint is RelationalConstraintInternal) {
            RelationalConstraintInternal rel = (RelationalConstraintInternal)constraint;
            if (rel.TypeRelationSpec.Count > 0) {
               providerId = TargetProviderIdFor(rel);
            }
         }
         foreach (ReturnPropertySpecInternal rps in descriptor.DefaultReturnProperties) {
            PropertyProviderInfo ppi = new PropertyProviderInfo();
            if (providerId != null && rps.ProviderId == Utils.DefaultTargetId) {
               ppi.Id = providerId;
            } else {
               ppi.Id = rps.ProviderId;                     
            }
            ppi.PropertyDescriptor = rps.PropertyDescriptor;
            if (!propsByProvider.ContainsKey(ppi)) {
               propsByProvider[ppi] = new List<PropertyDescriptor>(1);
            }
            propsByProvider[ppi].Add(rps.PropertyDescriptor);
         }
      }
      
      /// <summary>
      /// Each requested path is attributed to DefaultTargetId, the main document, under the
      /// descriptor the constraint space resolves for it.
      /// </summary>
      static void AddPropertiesToProviderMap(IList<PropertyPath> propPaths,
                                             Dictionary<PropertyProviderInfo, List<PropertyDescriptor>> propsByProvider,
                                             ConstraintSpaceInternal constraintSpace) {
         var ppi = new PropertyProviderInfo();
         ppi.Id = Utils.DefaultTargetId;
         foreach (PropertyPath pp in propPaths) {
            var pd = constraintSpace.PropertyDescriptorFor(pp);
            ppi.PropertyDescriptor = pd;
            if (!propsByProvider.ContainsKey(ppi)) {
               propsByProvider[ppi] = new List<PropertyDescriptor>(1);
            }
            propsByProvider[ppi].Add(pd);
         }
      }

      /// <summary>
      /// Emits one group element per provider key, with id and type attributes only when the key's
      /// provider type is a ManagedObject, holding one element per property with the data of its
      /// qualified XPath. An XPath emitted in an earlier group is skipped, so a group of repeats
      /// stays empty. An empty map gives an empty string.
      /// </summary>
      static string ToPropertyListQueryFragment(Dictionary<PropertyProviderInfo, List<PropertyDescriptor>> propsByProvider,
                                                 ConstraintDescriptorInternal descriptor) {
         QueryExpressionDictionary queryExprDict = descriptor.Owner.QueryExpressionDictionary;
         Set<string> propStrsSoFar = new Set<string>();
         string updatedQuery = string.Empty;
         foreach (PropertyProviderInfo k in propsByProvider.Keys) {
            List<PropertyDescriptor> propDescriptors = propsByProvider[k];
            if (propDescriptors.Count == 0) continue;
            string propertyGroupTagName = CommonXQueryUtils.PropertyGroupTagNameFor(k, descriptor);
            string idExpr = null;
            string typeExpr = null;
            Type providerCsType = k.PropertyDescriptor.ProviderType;
            if (typeof(ManagedObject).IsAssignableFrom(providerCsType)) {
               idExpr = string.Format("{{data(${0}/@id)}}", k.Id);
               typeExpr = string.Format("{{data(${0}/@type)}}", k.Id);
            }
            updatedQuery += CommonXQueryUtils.PropertyGroupTagFor(propertyGroupTagName, idExpr, typeExpr);
            foreach (PropertyDescriptor pd in propDescriptors) {
               string propQualifier = queryExprDict[pd, LanguageId.NaiveXQuery];
               propQualifier = CommonXQueryUtils.ToQualifiedXPath(k.Id, propQualifier);
               if (propStrsSoFar.Contains(propQualifier)) continue;
               // Example: property name with qualifier q gives <name>{data(q)}</name> and two
               // spaces.
               var propDataDef = string.Format("<{0}>{{data({1})}}</{0}>  ", pd.Name, propQualifier);
               updatedQuery += propDataDef;
               propStrsSoFar.Add(propQualifier);
            }
            updatedQuery += CommonXQueryUtils.NodeEndTag(propertyGroupTagName);
         }
         return updatedQuery;
      }
   }
} // namespace
