/*
 * Helpers for the search service that turn query-source constraint definitions into constraint,
 * property and token descriptors and run a search. For a search they pick a query language, build
 * the query text, execute it through the query service and split the returned XML matches into
 * numbered result pages. Placeholder tokens in query expressions are filled from parameter values,
 * and labeled values first become language-specific literals through the shared query expression
 * dictionary. Constraint trees are normalized by merging sibling relational constraints that share
 * a relation. WSDL type names and CLR types are mapped both ways, and random placeholder results
 * can be produced in place of a real query.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Xml;
using VI = EvteTo.VimServices;
using EvteTo.VimServices;
using VirtualInfrastructureUtils = VirtualInfrastructure.Utils;
using VIU = VirtualInfrastructure.Utils;
using VQ = EvteTo.VimServices.Query;

namespace EvteTo.VimServices.Search.Impl {
    /// <summary>
    /// Static-only helper holding process-wide defaults: the serial counter that numbers logged
    /// searches, the provider id of the main search target, a relation descriptor with id "[self]",
    /// and the fallback query language.
    /// </summary>
    internal class Utils {

        /// <summary>
        /// Counter read and advanced by each NewResults call so that the "Executing" and "Received"
        /// trace lines for one search carry the same number; it starts at 1.
        /// </summary>
        private static int sNextSearchSerialNumber;
        /// <summary>
        /// Provider id that stands for the search target itself; LookupTypeByProviderId maps it to
        /// the search target type, and ToDefaultReturnSpecs stamps it on every default return
        /// property.
        /// </summary>
        internal static string DefaultTargetId;
        internal static TypeRelationDescriptorInternal SelfRelationDescriptor;
        /// <summary>
        /// Language used when the user option "queryFormat" is absent or not recognized.
        /// </summary>
        private static VQ::LanguageId QueryMethod;

        static Utils() {
            sNextSearchSerialNumber = 1;
            DefaultTargetId = "target";
            QueryMethod = VQ::LanguageId.OptimizedXQuery;
            SelfRelationDescriptor = new TypeRelationDescriptorImpl();
            SelfRelationDescriptor.Id = "[self]";
        }
        /// <summary>
        /// The percent sign must be escaped first, or the '%' in each "%2f" and "%5c" just added
        /// would be escaped again. Example: "a/b%" becomes "a/b%25", then "a%2fb%25".
        /// </summary>
        internal static string EscapeVimEntityNameSpecialChars(string text) {
            text = text.Replace("%", "%25");
            text = text.Replace("/", "%2f");
            text = text.Replace("\\", "%5c");
            return text;
        }

        /// <summary>
        /// Both letter cases of each hex escape are accepted, and "%25" is decoded last so a
        /// literal "%2f" in a name, stored as "%252f", comes back as "%2f" and not "/". Example:
        /// "a%2fb%25" becomes "a/b%".
        /// </summary>
        internal static string UnescapeVimEntityNameSpecialChars(string text) {
            text = text.Replace("%2f", "/");
            text = text.Replace("%2F", "/");
            text = text.Replace("%5c", "\\");
            text = text.Replace("%5C", "\\");
            text = text.Replace("%25", "%");
            return text;
        }

        /// <summary>
        /// Trims the ends and folds every run of whitespace, newlines included, into one space: "
        /// a \n\t b " becomes "a b".
        /// </summary>
        internal static string StripExcessWhitespace(string text) {
            return Regex.Replace(text.Trim(), @"[\s]+", " ");
        }
        /// <summary>
        /// Entry point for normalization: a composite root is merged in place; a relational root is
        /// not changed itself, but its nested constraint is normalized. Any other constraint is
        /// left as it is.
        /// </summary>
        internal static void NormalizeConstraint(ConstraintInternal constraint) {
            if (constraint is CompositeConstraintInternal) {
                Utils.NormalizeConstraint((CompositeConstraintInternal) constraint);
            } else if (constraint is RelationalConstraintInternal) {
                RelationalConstraint rc = (RelationalConstraintInternal)constraint;
                Utils.NormalizeConstraint((ConstraintInternal)rc.NestedConstraint);
            }
        }

        /// <summary>
        /// Joins the items with " , " and returns null for a null collection and "" for an empty
        /// one. A null item still takes its slot as empty text: [1, null, 3] gives "1 ,  , 3".
        /// </summary>
        internal static string ToString(System.Collections.IEnumerable collection) {
            if (collection == null) {
                return null;
            }
            StringBuilder strbuilder = new StringBuilder(256);            
            int numItems = 0;
            foreach (object item in collection) {
                if (item != null)
                {
                    strbuilder.Append(item.ToString());
                }

                // The separator is appended after every item, and the trailing one is cut off
                // below, once at least one item was seen.
                strbuilder.Append(" , ");

                ++numItems;
            }

            if (numItems > 0) {
                strbuilder.Remove(strbuilder.Length - 3, 3);
            }

            return strbuilder.ToString();
        }

        /// <summary>
        /// Picks the narrower of the constraint's own target and its descriptor's target, with null
        /// read as object. Refined object with spec VirtualMachine gives VirtualMachine; refined
        /// HostSystem with spec object gives HostSystem, since object is not assignable to
        /// HostSystem.
        /// </summary>
        internal static Type SearchTargetType(ConstraintInternal constraint) {
            Type refinedType = constraint.SearchTarget ?? typeof(object);
            Type specType = constraint.Spec.SearchTarget ?? typeof(object);
            if (refinedType.IsAssignableFrom(specType)) {
                return specType;
            } else {
                return refinedType;
            }
        }

        /// <summary>
        /// Merges sibling relational constraints that follow the same single-hop relation. For
        /// example, with AND children [R(rel, A), S, R(rel, B)], the result is [S, R(rel, AND(A,
        /// B))]. The new composite takes the parent's conjoiner. Nested composites are normalized
        /// first, depth-first. Non-relational children keep their order and come first; the
        /// relational ones follow in the order the map gives back.
        /// </summary>
        private static void NormalizeConstraint(CompositeConstraintInternal constraint) {
            SearchServiceInternal searchService = constraint.SearchService;
            VIU.Diagnostics diag = searchService.StartupService.VIDebug;
            // Maps each relation descriptor to what has built up for it so far: first the
            // relational constraint itself, then a composite once a second one turns up.
            Dictionary<TypeRelationDescriptorInternal, ConstraintInternal> uniqConstraintsMap
                = new Dictionary<TypeRelationDescriptorInternal, ConstraintInternal>();
            Constraint[] nestedConstraints = constraint.NestedConstraints;
            List<ConstraintInternal> uniqNestedConstraints = new List<ConstraintInternal>();
            foreach (Constraint nestedConstraint in nestedConstraints) {
                if (nestedConstraint is CompositeConstraintInternal) {
                    NormalizeConstraint((CompositeConstraintInternal)nestedConstraint);
                }
                if (!(nestedConstraint is RelationalConstraintInternal)) {
                    uniqNestedConstraints.Add((ConstraintInternal)nestedConstraint);
                    continue;
                }
                RelationalConstraintInternal relConstraint
                    = (RelationalConstraintInternal)nestedConstraint;
                // Only the first hop is used as the key, so a multi-hop spec only raises the
                // diagnostic and is then grouped by its first descriptor.
                if (relConstraint.TypeRelationSpec.Count != 1) {
                    diag.Assert(false, "only single hop relationships handled here");
                }
                TypeRelationDescriptorInternal relDescriptor
                    = (TypeRelationDescriptorInternal)relConstraint.TypeRelationSpec[0];
                ConstraintInternal accConstraint;
                // The first constraint for a relation is stored as it is and is not put into the
                // output list yet; the second loop emits every grouped entry.
                if (!uniqConstraintsMap.TryGetValue(relDescriptor, out accConstraint)) {
                    uniqConstraintsMap[relDescriptor] = (ConstraintInternal)relConstraint;
                    continue;
                }
                // On the second hit, a composite is built from both nested constraints, and it
                // takes the place of the stored relational constraint. From the third hit on, the
                // composite just grows.
                if (accConstraint is RelationalConstraintInternal) {
                    CompositeConstraintInternal newCompConstraint
                        = searchService.Factory.NewCompositeConstraint();
                    newCompConstraint.Conjoiner = constraint.Conjoiner;
                    newCompConstraint.Add((accConstraint as RelationalConstraintInternal).NestedConstraint);
                    newCompConstraint.Add(relConstraint.NestedConstraint);
                    uniqConstraintsMap[relDescriptor] = (ConstraintInternal)newCompConstraint;
                } else if (accConstraint is CompositeConstraintInternal) {
                    (accConstraint as CompositeConstraintInternal).Add(relConstraint.NestedConstraint);
                }
            }
            bool changed = false;
            // Only merged groups are rewrapped in a new relational constraint that carries the
            // shared descriptor; a relation seen once keeps its original constraint object.
            foreach (TypeRelationDescriptorInternal relDescr in uniqConstraintsMap.Keys) {
                ConstraintInternal nestedConstraint = uniqConstraintsMap[relDescr];
                if (nestedConstraint is CompositeConstraintInternal) {
                    RelationalConstraintInternal relConstraint
                        = searchService.Factory.NewRelationalConstraint();
                    relConstraint.NestedConstraint = nestedConstraint;
                    relConstraint.TypeRelationSpec.Add(relDescr);
                    uniqNestedConstraints.Add((ConstraintInternal)relConstraint);
                    changed = true;
                } else {
                    uniqNestedConstraints.Add(nestedConstraint);
                }
            }
            // The nested array is replaced only when some group was merged, so a tree with no
            // repeated relation keeps its original array and order.
            if (changed) {
                constraint.NestedConstraints = uniqNestedConstraints.ToArray();
            }
        }

        /// <summary>
        /// Builds the descriptor for a free-text search over every text-searchable property of the
        /// target type. It is returned without being registered in any descriptor map, and it has a
        /// null specification format, so it takes no parameter tokens.
        /// </summary>
        internal static ConstraintDescriptorInternal KeywordSearchConstraintDescriptorFor(Type searchTarget,
                SearchServiceInternal searchService) {
            ConstraintSpaceInternal constraintSpace = searchService.ConstraintSpace;
            ConstraintDescriptorInternal constraintDtor = new ConstraintDescriptorImpl();
            constraintDtor.SearchTarget = searchTarget;
            constraintDtor.Owner = searchService;
            constraintDtor.Name = "full keyword search";
            constraintDtor.PropertyTitle = Strings.AllSearchablePropertiesTitle;
            VIU::ReadOnlyList<PropertyDescriptorInternal> availableProps
                = constraintSpace.TextSearchProperties(searchTarget);
            constraintDtor.DefaultReturnProperties = ToDefaultReturnSpecs(availableProps);
            constraintDtor.SpecificationFormat = null;
            return constraintDtor;
        }

        /// <summary>
        /// Builds one descriptor per constraint that the query source lists for typeof(object).Name
        /// ("Object"), keyed by constraint id; a repeated id replaces the earlier entry. Each
        /// constraint's query expressions are filed in the shared expression dictionary under the
        /// new descriptor and its language id, which is where ResolveQueryExpressions and other
        /// lookups later find them.
        /// </summary>
        internal static Dictionary<string, ConstraintDescriptorInternal> NewConstraintDescriptors(
                ConstraintSpaceInternal constraintSpace) {
            VQ.ConstraintSource constraintSrc = constraintSpace.Source;
            Dictionary<string, ConstraintDescriptorInternal> constraintDescriptors
                = new Dictionary<string, ConstraintDescriptorInternal>();
            Type anyObjType = typeof(object);
            string objectTypeName = anyObjType.Name;

            QueryExpressionDictionary exprDict = constraintSpace.Owner.QueryExpressionDictionary;
            VIU.ReadOnlyList<VQ.Constraint> constraints = constraintSrc.ConstraintsFor(objectTypeName);
            List<VQ.Constraint> dtorsWithEquivalenceInfo = new List<VQ.Constraint>();
            foreach (VQ.Constraint constraint in constraints) {
                ConstraintDescriptorInternal constraintDtor
                    = new ConstraintDescriptorImpl();
                constraintDtor.Owner = constraintSpace.Owner;
                constraintDtor.PropertyTitle = constraint.PropertyTitle;
                constraintDtor.HelpText = constraint.PropertyDescription;
                constraintDtor.Name = constraint.Id;
                // The search target and the joins must be set before ToReturnSpecs runs, because
                // it resolves each return field's provider id against them.
                constraintDtor.SearchTarget = WsdlNameToCsType(constraint.Target);
                foreach (KeyValuePair<VQ.LanguageId, string> entry in constraint.QueryExpressions) {
                    exprDict[constraintDtor, entry.Key] = entry.Value;
                }
                constraintDtor.QueryJoins = ToQueryJoins(constraint.QueryJoins);
                // Each join is linked back to its owning descriptor.
                foreach (QueryJoin qj in constraintDtor.QueryJoins) {
                    qj.ConstraintDescriptor = constraintDtor;
                }
                constraintDtor.DefaultReturnProperties = 
                    ToReturnSpecs(constraint.ReturnFields, constraintDtor);
                constraintDtor.SpecificationFormat
                    = ToConstraintTokenDescriptors(constraint.ParameterSpec, exprDict);
                // Equivalences are only noted here and linked once all descriptors exist, since an
                // id can point to a constraint that comes later.
                if (constraint.EquivalentConstraintIds.Length > 0) {
                    dtorsWithEquivalenceInfo.Add(constraint);
                }
                constraintDescriptors[constraint.Id] = constraintDtor;
            }
            EstablishEquivalenceRelationships(constraintDescriptors, dtorsWithEquivalenceInfo);
            return constraintDescriptors;
        }

        /// <summary>
        /// Makes each listed equivalence symmetric: if A names B, each ends up in the other's list,
        /// with no duplicates when both name each other. Ids that match no known descriptor are
        /// skipped.
        /// </summary>
        private static void EstablishEquivalenceRelationships(
                Dictionary<string, ConstraintDescriptorInternal> constraintDtorsById,
                List<VQ.Constraint> dtorsWithEquivalenceInfo) {

            foreach (VQ.Constraint source in dtorsWithEquivalenceInfo) {
                foreach (string refId in source.EquivalentConstraintIds) {
                    if (constraintDtorsById.ContainsKey(refId)) {
                        ConstraintDescriptorInternal sourceDtor = constraintDtorsById[source.Id];
                        ConstraintDescriptorInternal referenceDtor = constraintDtorsById[refId];
                        if (!sourceDtor.EquivalentConstraints.Contains(referenceDtor)) {
                            sourceDtor.EquivalentConstraints.Add(referenceDtor);
                        }
                        if (!referenceDtor.EquivalentConstraints.Contains(sourceDtor)) {
                            referenceDtor.EquivalentConstraints.Add(sourceDtor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True only for two different constraints with the same non-null parent and the same
        /// descriptor, as == compares them, such as two uses of one property constraint under one
        /// composite.
        /// </summary>
        internal static bool AreConjoinedTwins(ConstraintInternal c1, ConstraintInternal c2) {
            return (c1 != c2 &&
               c1.ParentConstraint != null &&
               c1.ParentConstraint == c2.ParentConstraint &&
               c1.Spec == c2.Spec);
        }

        /// <summary>
        /// Builds a property descriptor from a query-source mapping. A path is only set when the
        /// mapping has one, and the value type comes from the "type" misc attribute when present,
        /// else from the path's property type; with neither, it is left unset. The full title joins
        /// the provider's title and the property title through the shared format string.
        /// </summary>
        internal static PropertyDescriptorInternal NewPropertyDescriptor(
                VQ.PropertyMapping prop, TypeDescriptorInternal providerDescriptor) {
            PropertyDescriptorInternal propertyDescriptor
                = new PropertyDescriptorImpl();

            propertyDescriptor.ProviderType = WsdlNameToCsType(prop.ProviderType);

            if (prop.Path != null) {
                propertyDescriptor.PathSpec = new
                    VirtualInfrastructure.PropertyPath(propertyDescriptor.ProviderType,
                                                       prop.Path);
            }
            propertyDescriptor.Name = prop.Name;
            propertyDescriptor.Title = prop.Title;
            propertyDescriptor.FullTitle = string.Format(Strings.PropertyFullNameFormat,
                    providerDescriptor.Title, prop.Title);
            propertyDescriptor.MiscAttributes = prop.MiscAttributes;

            if (propertyDescriptor.MiscAttributes.ContainsKey("type")) {
                propertyDescriptor.ValueType = WsdlNameToCsType(
                        propertyDescriptor.MiscAttributes["type"]);
            } else if (propertyDescriptor.PathSpec != null) {
                propertyDescriptor.ValueType = propertyDescriptor.PathSpec.PropertyType;
            }
            return propertyDescriptor;
        }
      
        /// <summary>
        /// Walks composite constraints looking for a leaf of the given kind. Only the Textual kind
        /// can yield true, and only through a simple property constraint whose operator is Match.
        /// Relational constraints are not entered, and a null constraint gives false.
        /// </summary>
        internal static bool ContainsConstraintOfKind(Constraint constraint, ConstraintKind kind) {
            if (constraint == null) {
                return false;
            }
            if (kind == ConstraintKind.Textual
                    && constraint is SimplePropertyConstraint 
                    && ((SimplePropertyConstraint)constraint).ComparisonOperator
                        == ComparisonOperator.Match) {
                return true;
            }
            if (constraint is CompositeConstraint) {
                CompositeConstraint composite = (CompositeConstraint)constraint;
                foreach (Constraint nested in composite.NestedConstraints) {
                    if (ContainsConstraintOfKind(nested, kind)) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Collects every constraint assignable to T, in depth-first order, and returns an empty
        /// array for a null root.
        /// </summary>
        internal static T[] ConstraintsIncludedOfType<T>(Constraint constraint) 
                where T : Constraint {

            if (constraint == null) {
                return new T[0];
            }
            List<T> harvest = new List<T>();
            HarvestConstraintsOfType<T>(constraint, harvest);
            return harvest.ToArray();
        }

        /// <summary>
        /// Returns one random lowercase letter repeated a random 1..maxLen times. For example,
        /// maxLen 3 can give "q", "qq" or "qqq".
        /// </summary>
        internal static string NewDummyString(int maxLen) {
            Random random = new Random();
            int len = random.Next(1, maxLen + 1);
            int code = random.Next(26);
            char ch = (char)('a' + code);
            return new string(ch, len);
        }

        /// <summary>
        /// Runs a search end to end: it picks the query language, builds the query text, runs it,
        /// then pages the matches. A user choice of "naming" is overridden for searches whose
        /// target is null or object. Errors the result set reports are only traced, and any matches
        /// still get paged.
        /// </summary>
        internal static IDictionary<int, ResultsPage> NewResults(ResultsInternal results) {
            SearchInstanceInternal search = results.Search;
            VI::QueryService queryService = search.Source.QueryService;
            VmomiSupport.Service service = search.Source.StartupService;
            int maxResults = search.ResultsSpec.MaxResultsCount;

            // Generic here means that no usable "queryFormat" option was given, so the class
            // default takes over.
            VQ::LanguageId queryMethod = UserSpecifiedQueryMethod(service);
            if (queryMethod == VQ::LanguageId.Generic) {
                queryMethod = QueryMethod;
            }

            Type srchTarget = search.QuerySpec.Constraint.Spec.SearchTarget;
            if (srchTarget == null || srchTarget == typeof(object)) {
                // Naming service does not support everything searches
                if (queryMethod == VQ::LanguageId.Url) {
                    queryMethod = VQ::LanguageId.OptimizedXQuery;
                    service.VIDebug.Log.Trace("Everything searches are not supported by" +
                        " the naming service; switching to xquery.");
                }
            }

            // Post-increment: the first search logs as #1 and the next as #2.
            int serialNum = sNextSearchSerialNumber++;
            string query;
            // Any language other than NaiveXQuery and OptimizedXQuery, including Url, is built by the naming
            // query builder.
            if (queryMethod == VQ::LanguageId.NaiveXQuery) {
                query = NaiveXQueryUtils.ToQuery(search.QuerySpec, search.ResultsSpec);
            } else if (queryMethod == VQ::LanguageId.OptimizedXQuery) {
                query = OptimizedXQueryUtils.ToQuery(search.QuerySpec, search.ResultsSpec);
            } else {
                query = NamingQueryUtils.ToQuery(search.QuerySpec, search.ResultsSpec);
            }

            string debugMsg = string.Format("Executing the search query (#{0}):\n{1}\n", 
                    serialNum, Regex.Replace(query, @"[\n]+", "\n"));
            service.VIDebug.Log.Trace(debugMsg);
            DateTime startTime = DateTime.Now;
            // The same limit is passed to the query service and to the match read, so at most
            // MaxResultsCount matches come back.
            VQ::ResultSet rs = queryService.Query(query, maxResults, queryMethod);
            VQ::MatchedResults mr = rs.GetMatches(maxResults);
            if (mr.Error != null) {
                service.VIDebug.Log.Trace(mr.Error);
            }
            IList<VQ::Match> vimMatches = mr.Matches;
            // A short read proves the full count is known, so the total is set. When exactly
            // maxResults come back, more may exist, and the total is left as it was.
            if (vimMatches.Count < maxResults) {
                results.TotalResultsCount = vimMatches.Count;
            }
            IDictionary<int,ResultsPage> resultPages = ConstructResultPages(search, vimMatches);
            TimeSpan elapsedTimeSpan = DateTime.Now - startTime;
            debugMsg = string.Format("Received {0} results for the search query #{1} in {2}s",
                    vimMatches.Count, serialNum, elapsedTimeSpan.TotalSeconds);
            service.VIDebug.Log.Trace(debugMsg);
            
            return resultPages;
        }

        /// <summary>
        /// Gathers the properties that results carry: the descriptor's default return properties
        /// plus every path the response asks to retrieve, all in one set.
        /// </summary>
        internal static VIU.Set<PropertyDescriptor> ResultPropertyDescriptorsFor(
                SearchInstanceInternal search) {
            ConstraintDescriptorInternal srchTargetDescriptor = search.QuerySpec.Constraint.Spec;
            ConstraintSpaceInternal constraintSpace = search.Source.ConstraintSpace;
            VIU::Set<PropertyDescriptor> propDescriptors
                = new VIU::Set<PropertyDescriptor>();
            foreach (ReturnPropertySpecInternal returnSpec in srchTargetDescriptor.DefaultReturnProperties) {
                propDescriptors.Add((PropertyDescriptor)returnSpec.PropertyDescriptor);
            }
            IList<VirtualInfrastructure.PropertyPath> propsToRetrieve
                = search.ResultsSpec.PropertiesToRetrieve;
            foreach (VirtualInfrastructure.PropertyPath path in propsToRetrieve) {
                PropertyDescriptor propertyDescriptor = constraintSpace.PropertyDescriptorFor(path);
                propDescriptors.Add(propertyDescriptor);
            }
            return propDescriptors;
        }
 
        /// <summary>
        /// Maps a provider id to an entity type: DefaultTargetId gives the search target, a join id
        /// gives that join's entity type, and anything else gives null.
        /// </summary>
        internal static Type LookupTypeByProviderId(string providerId, Type searchTarget,
                VIU::ReadOnlyList<QueryJoin> queryJoins) {

            if (providerId == DefaultTargetId) {
                return searchTarget;
            }
            foreach (QueryJoin qj in queryJoins) {
                if (qj.Id == providerId) {
                    return qj.EntityType;
                }
            }
            return null;
        }
        /// <summary>
        /// Same as the three-argument overload with no token transformation, so unknown tokens
        /// become empty text.
        /// </summary>
        internal static string Format(string query,
                IDictionary<ConstraintTokenDescriptor, object> paramVals) {
            VirtualInfrastructure.Transformation<string> noTxReqd = null;
            return Format(query, paramVals, noTxReqd);
        }
        /// <summary>
        /// Substitutes "{name}" tokens in the query with parameter values matched by token name. A
        /// null or empty query gives null. If two tokens share a name, the one seen later wins.
        /// </summary>
        internal static string Format(string query,
                IDictionary<ConstraintTokenDescriptor, object> paramVals,
                VirtualInfrastructure.Transformation<string> tokenTransform) {
            if (string.IsNullOrEmpty(query)) {
                return null;
            }
            IDictionary<string, ConstraintTokenDescriptor> paramTokens
                = new Dictionary<string, ConstraintTokenDescriptor>(paramVals.Count);
            foreach (ConstraintTokenDescriptor token in paramVals.Keys) {
                paramTokens[token.Name] = token;
            }
            query = ResolveTokens(query, paramTokens, paramVals, tokenTransform);
            return query;
        }

        /// <summary>
        /// Repeats until no braced word is left. Each pass replaces every occurrence of one
        /// "{word}" at once, so a token used twice is filled twice in one pass. Example: "name =
        /// '{value}'" with value "vm1" becomes "name = 'vm1'".
        /// </summary>
        private static string ResolveTokens(string query,
                IDictionary<string, ConstraintTokenDescriptor> tokenSpecs,
                IDictionary<ConstraintTokenDescriptor, object> paramVals,
                VirtualInfrastructure.Transformation<string> tokenTransform) {
            string word;
            while ((word = VIU.StringOps.FirstQuotedWord(query, '{', '}')) != null) {
                object substVal = null;
                // A word that itself holds '{' has its inner tokens resolved first, and the result
                // is kept inside braces.
                if (word.IndexOf('{') >= 0) { // nested resolution
                    string resolvedVal = ResolveTokens(word, tokenSpecs, paramVals, tokenTransform);
                    substVal = "{" + resolvedVal + "}";
                } else if (tokenSpecs.ContainsKey(word)) {
                    ConstraintTokenDescriptor tokenSpec = tokenSpecs[word];
                    substVal = paramVals[tokenSpec];
                } else if (tokenTransform != null) { 
                    string tempToken = tokenTransform(word);
                    if (tempToken != null) {
                        substVal = tempToken;
                    }
                }
                string fwd = "{" + word + "}";
                // A token with no value, or a null value, is removed rather than kept. The query
                // then loses that token, so the loop moves on.
                if (substVal == null) {
                    substVal = String.Empty;
                }
                query = query.Replace(fwd, substVal.ToString());
            }
            return query;
        }

        /// <summary>
        /// Makes random placeholder pages: 1 to 20 pages, each of the page size (or MaxResultsCount
        /// when no page size is set), except for the last one, which holds a random 1..size items.
        /// Page numbers start at 0.
        /// </summary>
        internal static IDictionary<int,ResultsPage> DummyResults(SearchInstanceInternal search) {
            ResponseSpec resultsSpec = search.ResultsSpec;
            int sizePerPage = resultsSpec.PageSize ?? resultsSpec.MaxResultsCount;
            
            int numPages = new Random().Next(1, 21);

            int lastPageSize = new Random().Next(1, sizePerPage + 1);

            Dictionary<int, ResultsPage> resultsByPage
                = new Dictionary<int, ResultsPage>(numPages);
            for (int pageIt = 0; pageIt < numPages; pageIt++) {
                ResultsPageInternal resultsPageInternal = new ResultsPageImpl();
                resultsPageInternal.Search = search;
                if (pageIt == numPages - 1) { // last page
                    sizePerPage = lastPageSize;
                }
                resultsPageInternal.Results = DummyResults(search, sizePerPage);
                resultsPageInternal.PageNumber = pageIt;
                resultsByPage[pageIt] = resultsPageInternal;
            }
            return resultsByPage;
        }

        /// <summary>
        /// Returns a page with its search and number set and no results assigned.
        /// </summary>
        internal static ResultsPage NewEmptyResultsPage(ResultsImpl resultsImpl, int pageNumber) {
            ResultsPageInternal page = new ResultsPageImpl();
            page.Search = resultsImpl.Search;
            page.PageNumber = pageNumber;
            return page;
        }

        #region Type System Utilities
        /// <summary>
        /// Maps a WSDL managed-object type name to its CLR type. DistributedVirtualPortgroup shares
        /// Network with "Network", and unknown names, null included, give object.
        /// </summary>
        internal static Type WsdlNameToCsType(string wsdlTypename) {
            switch (wsdlTypename) {
                case "VirtualMachine":
                    return typeof(Vmomi.VirtualMachine);
                case "HostSystem":
                    return typeof(Vmomi.HostSystem);
                case "Datastore":
                    return typeof(Vmomi.Datastore);
                case "Network":
                    return typeof(Vmomi.Network);
                case "DistributedVirtualPortgroup":
                    return typeof(Vmomi.Network);
                case "ComputeResource":
                    return typeof(Vmomi.ComputeResource);
                case "ResourcePool":
                    return typeof(Vmomi.ResourcePool);
                case "Folder":
                    return typeof(Vmomi.Folder);
                case "Datacenter":
                    return typeof(Vmomi.Datacenter);
                case "ClusterComputeResource":
                    return typeof(Vmomi.ClusterComputeResource);
                case "ManagedEntity":
                    return typeof(Vmomi.ManagedEntity);
                case "HostVirtualNic":
                    return typeof(Vmomi.Host.VirtualNic);
                case "HostIpConfig":
                    return typeof(Vmomi.Host.IpConfig);
                case "CustomFieldDef":
                    return typeof(Vmomi.CustomFieldsManager.FieldDef);
                case "CustomFieldStringValue":
                    return typeof(Vmomi.CustomFieldsManager.StringValue);
                case "string":
                    return typeof(string);
                default:
                    return typeof(object);
            }
        }

        /// <summary>
        /// Reverse of WsdlNameToCsType. Network always maps back to "Network", so
        /// "DistributedVirtualPortgroup" does not survive a round trip, and any unlisted type gives
        /// "Object".
        /// </summary>
        internal static string CsTypeToWsdlName(Type csType) {
            if (csType == typeof(Vmomi.VirtualMachine)) {
                return "VirtualMachine";
            }
            if (csType == typeof(Vmomi.HostSystem)) {
                return "HostSystem";
            }
            if (csType == typeof(Vmomi.Datastore)) {
                return "Datastore";
            }
            if (csType == typeof(Vmomi.Network)) {
                return "Network";
            }
            if (csType == typeof(Vmomi.ComputeResource)) {
                return "ComputeResource";
            }
            if (csType == typeof(Vmomi.ResourcePool)) {
                return "ResourcePool";
            }
            if (csType == typeof(Vmomi.Folder)) {
                return "Folder";
            }
            if (csType == typeof(Vmomi.Datacenter)) {
                return "Datacenter";
            }
            if (csType == typeof(Vmomi.ClusterComputeResource)) {
                return "ClusterComputeResource";
            }
            if (csType == typeof(Vmomi.ManagedEntity)) {
                return "ManagedEntity";
            }
            if (csType == typeof(Vmomi.Host.VirtualNic)) {
                return "HostVirtualNic";
            }
            if (csType == typeof(Vmomi.Host.IpConfig)) {
                return "HostIpConfig";
            }
            if (csType == typeof(Vmomi.CustomFieldsManager.FieldDef)) {
                return "CustomFieldDef";

            }
            if (csType == typeof(Vmomi.CustomFieldsManager.StringValue)) {
                return "CustomFieldStringValue";
            }
            if (csType == typeof(string)) {
                return "string";
            }
            return "Object";
        }
        #endregion

        #region Internal Utilities
        /// <summary>
        /// Reads the "queryFormat" user option: "naive", "optimized" and "naming" select a
        /// language, and a missing or unknown value gives Generic, which NewResults replaces with
        /// the class default.
        /// </summary>
        private static VQ::LanguageId UserSpecifiedQueryMethod(VmomiSupport.Service service) {
            if (!service.UserOptions.IsSpecified("queryFormat")) {
                return VQ::LanguageId.Generic;
            }
            switch (service.UserOptions.GetValue("queryFormat")) {
                case "naive":
                    return VQ::LanguageId.NaiveXQuery;
                case "optimized":
                    return VQ::LanguageId.OptimizedXQuery;
                case "naming":
                    return VQ::LanguageId.Url;
                default:
                    return VQ::LanguageId.Generic;
            }
        }

        /// <summary>
        /// Turns the source's return fields into return specs. Each provider id is resolved to a
        /// type through the descriptor's target and joins, and the property is then looked up by
        /// that type and field name. The descriptor's Owner, SearchTarget and QueryJoins must
        /// already be set.
        /// </summary>
        private static VIU::ReadOnlyList<ReturnPropertySpecInternal> ToReturnSpecs(
                VIU::ReadOnlyList<VQ::ReturnSpec> returnFields,
                ConstraintDescriptorInternal descriptor) {
            ConstraintSpaceInternal constraintSpace = descriptor.Owner.ConstraintSpace;
            List<ReturnPropertySpecInternal> returnSpecList
                = new List<ReturnPropertySpecInternal>(returnFields.Count);
            foreach (VQ::ReturnSpec retProp in returnFields) {
                ReturnPropertySpecInternal returnSpec = new ReturnPropertySpecImpl();
                returnSpec.ProviderId = retProp.ProviderId;
                Type providerType = LookupTypeByProviderId(retProp.ProviderId, descriptor.SearchTarget,
                        descriptor.QueryJoins);
                PropertyDescriptor propertyDescriptor
                    = constraintSpace.PropertyDescriptorFor(providerType, retProp.Name);
                returnSpec.PropertyDescriptor = propertyDescriptor;
                returnSpecList.Add(returnSpec);
            }
            return new VIU::ImmutableList<ReturnPropertySpecInternal>(returnSpecList);
        }

        /// <summary>
        /// Wraps each property descriptor as a return spec owned by the main search target.
        /// </summary>
        private static VIU::ReadOnlyList<ReturnPropertySpecInternal> ToDefaultReturnSpecs(
                VIU::ReadOnlyList<PropertyDescriptorInternal> propDescriptors) {

            List<ReturnPropertySpecInternal> returnSpecList
                = new List<ReturnPropertySpecInternal>(propDescriptors.Count);
            foreach (PropertyDescriptorInternal propDescriptor in propDescriptors) {
                ReturnPropertySpecInternal returnSpec = new ReturnPropertySpecImpl();
                returnSpec.ProviderId = DefaultTargetId;
                returnSpec.PropertyDescriptor = propDescriptor;
                returnSpecList.Add(returnSpec);
            }
            return new VIU::ImmutableList<ReturnPropertySpecInternal>(returnSpecList);
        }

        /// <summary>
        /// Splits matches into pages of PageSize items, or MaxResultsCount when no page size is
        /// set. With 25 matches and a page size of 10 there are 3 pages, starting at 0, 10 and 20,
        /// and the last page holds 5. The extracted-entity set is shared across pages, so a managed
        /// object that repeats is kept only on its first page, and later pages can come out short.
        /// </summary>
        private static Dictionary<int, ResultsPage> ConstructResultPages(SearchInstanceInternal search,
                IList<VQ::Match> matches) {
            VmomiSupport.Service service = search.Source.StartupService;
            ResponseSpec resultSpec = search.ResultsSpec;
            int pageSize = resultSpec.PageSize ?? resultSpec.MaxResultsCount;
            int numPages = (int)Math.Ceiling((double)matches.Count / pageSize);
            Dictionary<int, ResultsPage> resultsByPage = new Dictionary<int, ResultsPage>(numPages);
            int matchIterator = 0;
            VIU.Set<string> matchedEntitiesExtracted = new VIU.Set<string>(matches.Count);
            for (int pageIt = 0; pageIt < numPages; pageIt++) {
                ResultsPageInternal resultsPageImpl = new ResultsPageImpl();
                resultsPageImpl.Search = search;
                resultsPageImpl.Results = ExtractResults(matches, search, matchIterator, pageSize,
                        matchedEntitiesExtracted);
                matchIterator += pageSize;
                resultsPageImpl.PageNumber = pageIt;
                resultsByPage[pageIt] = resultsPageImpl;
                // Runs once the page's results are filled, since it marks matched properties on
                // those results.
                PostProcessResults(resultsPageImpl);
            }
            return resultsByPage;
        }

        /// <summary>
        /// Stops at the first constraint of type T on each branch, so a matching composite is taken
        /// whole and its children are not examined. Only composites are entered.
        /// </summary>
        private static void HarvestConstraintsOfType<T>(Constraint constraint,
                List<T> harvest) where T : Constraint {
            if (typeof(T).IsAssignableFrom(constraint.GetType())) {
                harvest.Add((T)constraint);
                return;
            }
            if (constraint is CompositeConstraint) {
                CompositeConstraint composite = (CompositeConstraint)constraint;
                foreach (Constraint nestedConstraint in composite.NestedConstraints) {
                    HarvestConstraintsOfType<T>(nestedConstraint, harvest); 
                }
                return;
            }
        }

        /// <summary>
        /// For every simple property constraint in the search, marks each result property that
        /// satisfies it as matched. Results whose object is not of the constraint's target type are
        /// skipped, and so are properties whose path is not the constrained one, when a path is
        /// set.
        /// </summary>
        private static void PostProcessResults(ResultsPageInternal resultsPage) {
            Constraint srchTgtConstraint = resultsPage.Search.QuerySpec.Constraint;
            SimplePropertyConstraint[] propConstraints = 
                ConstraintsIncludedOfType<SimplePropertyConstraint>(srchTgtConstraint);
            foreach (SimplePropertyConstraint propConstraint in propConstraints) {
                Type target = propConstraint.SearchTarget;
                object[] comparativeValues = propConstraint.ComparativeValues;
                // A Match constraint's first comparative value is a keyword string; it is turned
                // into a regex once per constraint, and the regex is then passed to IsMatch in its
                // place.
                if (propConstraint.ComparisonOperator == ComparisonOperator.Match) {
                    Regex textMatchRegex
                        = ToTextuallyMatchingRegex((string)comparativeValues[0]);
                    comparativeValues = new object[] { textMatchRegex };
                }
                foreach (ResultItemInternal result in resultsPage.Results) {
                    if (target != null 
                        && !target.IsAssignableFrom(result.MatchedObject.GetType())) {
                        continue;
                    }
                    foreach (PropertyValue propVal in result.Properties) {
                        PropertyDescriptor propertyDescriptor = propVal.Descriptor;
                        if (propConstraint.ObjectProperty != null
                            && propertyDescriptor.PathSpec != propConstraint.ObjectProperty) {
                            continue;
                        }
                        if (!IsMatch(propVal.Value, propConstraint.ComparisonOperator, comparativeValues)) {
                            continue;
                        }
                        result.MatchedProperties.Add(propertyDescriptor);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a case-insensitive regex from keywords, which must contain a non-space character.
        /// Text starting with a quote is taken as one literal phrase. Otherwise each
        /// space-separated term is escaped and the terms are joined with '|', so any single term
        /// matches: "vm host" becomes "vm|host", and "*vm" becomes "\w*vm".
        /// </summary>
        private static Regex ToTextuallyMatchingRegex(string keywords) {
            string regex = keywords.Trim();
            if (regex[0] == '\"') { // phrase search
                regex = regex.Trim('\"');
                regex = Regex.Escape(regex);
            } else {
                string[] terms = regex.Split(' ');
                for (int j = 0; j < terms.Length; j++) {
                    terms[j] = Regex.Escape(terms[j]);
                    if (terms[j].StartsWith(@"\*")) {
                        terms[j] = terms[j].Replace(@"\*", @"\w*");
                    } else {
                        terms[j] = terms[j].Replace(@"\*", "*");
                    }
                }
                regex = string.Join("|", terms);
            }
            Regex textualRegex = new Regex(regex, RegexOptions.IgnoreCase);
            return textualRegex;
        }

        private static bool IsMatch(object value, ComparisonOperator comparisonOp,
                object[] comparativeVals) {
            // A null value or an empty list of comparative values never matches, whatever the
            // operator.
            if (value == null || comparativeVals.Length == 0) {
                return false;
            }
            switch (comparisonOp) {
                case ComparisonOperator.Equals:
                    return Equals(value, comparativeVals[0]);
                case ComparisonOperator.NotEquals:
                    return !Equals(value, comparativeVals[0]);
                // Match needs a string value and a prepared regex; anything else is reported as no
                // match.
                case ComparisonOperator.Match:
                    if (!(value is string) || !(comparativeVals[0] is Regex)) {
                        return false;
                    }
                    Regex regex = (Regex)comparativeVals[0];
                    return regex.IsMatch((string)value);
                case ComparisonOperator.Unknown:
                default:
                    VIU.Diagnostics.Unknown.Assert(false,
                        "The operator not handled yet: " + comparisonOp);
                    return false;
            }
        }

        /// <summary>
        /// Turns the matches in the window [matchIterator, matchIterator + count) into result
        /// items, clipped at the end of the list. Matches whose managed object was already
        /// extracted are skipped, so fewer items than the window holds can come back.
        /// </summary>
        private static List<ResultItemInternal> ExtractResults(IList<VQ::Match> matches,
                SearchInstanceInternal search, int matchIterator, int count,
                VIU::Set<string> matchedEntitiesExtracted) {
            SearchServiceInternal searchService = search.Source;

            int maxCount = matches.Count - matchIterator;
            int resultCount = Math.Min(count, maxCount);
            List<ResultItemInternal> results = new List<ResultItemInternal>(resultCount);
            for (int i = matchIterator; i < matchIterator + resultCount; i++) {
                VQ::Match rsltMatch = matches[i];
                XmlNode rsltMatchRoot = rsltMatch.Content;
                // The server id is read from "sourceId", with "vcId" as the fallback; every match
                // root must carry one of the two.
                XmlAttribute vcIdAttr = rsltMatchRoot.Attributes["sourceId"];
                if (vcIdAttr == null) {
                    vcIdAttr = rsltMatchRoot.Attributes["vcId"];
                }
                string serverUuid = vcIdAttr.Value;
                // The key for deduplication and lookup combines the server id, the object type and
                // the object id, so equal ids from different servers stay distinct.
                string moUuid = VirtualInfrastructure.ManagedObject.ToGuid(serverUuid,
                    rsltMatch.MoType, rsltMatch.MoId);
                if (matchedEntitiesExtracted.Contains(moUuid)) {
                    continue;
                }

                VmomiSupport.Service vimService = LookupVimService(serverUuid, searchService);

                VirtualInfrastructure.ManagedObject mo = ManagedObjectFor(
                        moUuid, rsltMatch.MoType, vimService);
                ResultItemInternal resultItemImpl = new ResultItemImpl();
                resultItemImpl.Search = search;
                resultItemImpl.MatchedObject = mo;
                resultItemImpl.Properties = ExtractProperties(rsltMatchRoot,
                        resultItemImpl, serverUuid);
                results.Add(resultItemImpl);
                matchedEntitiesExtracted.Add(moUuid);
            }
            return results;
        }

        /// <summary>
        /// Returns the service registered for the server id, or null when that server is not known.
        /// </summary>
        private static VmomiSupport.Service LookupVimService(string serverUuid,
                                                    SearchServiceInternal searchService) {
            IDictionary<string, VmomiSupport.Service> servicesByUuid
                = searchService.ServicesByUuid;
            if (servicesByUuid.ContainsKey(serverUuid)) {
                return servicesByUuid[serverUuid];
            } else {
                return null;
            }
        }

        /// <summary>
        /// With a service, the object is taken from its managed-object table by key. Without one, a
        /// detached object of the mapped type is built, so results from unknown servers still get
        /// an object.
        /// </summary>
        private static VirtualInfrastructure.ManagedObject ManagedObjectFor(string moUuid,
                string moType, [VirtualInfrastructure.OptionalAttribute] VmomiSupport.Service service) {
            if (service != null) {
                return service.ManagedObjects[moUuid];
            } else {
                Type csType = WsdlNameToCsType(moType);
                return VirtualInfrastructure.ManagedObject.ConstructDetachedMO(csType, moUuid);
            }
        }

        /// <summary>
        /// Walks one XML match element and flattens it into property values. The element's own
        /// provider object and provider type decide how its children's names are resolved. Children
        /// that name another provider type, and unknown children that have children of their own,
        /// are walked the same way recursively, and their values are appended in document order.
        /// </summary>
        private static VIU::ReadOnlyList<PropertyValue> ExtractProperties(XmlNode propRoot,
                ResultItemInternal result, string serverUuid) {
            SearchServiceInternal searchService = result.Search.Source;
            ConstraintSpaceInternal constraintSpace = searchService.ConstraintSpace;
            XmlNodeList propertiesXml = propRoot.ChildNodes;
            List<PropertyValue> properties = new List<PropertyValue>(propertiesXml.Count);

            object defaultPropertyProvider = ResolvePropertyProvider(propRoot,
                result, serverUuid);
            // The provider type comes first from the element's "type" attribute or alias. Failing
            // that, it is the type of the resolved provider, then the type of the matched object.
            Type propertyProviderType = PropertyProviderType(propRoot, constraintSpace);
            if (propertyProviderType == null) {
                if (defaultPropertyProvider != null) {
                    propertyProviderType = defaultPropertyProvider.GetType();
                } else {
                    propertyProviderType = result.MatchedObject.GetType();
                }
            }
            int propsCount = result.Search.ResultPropertyDescriptors.Count;
            VIU::Map<PropertyDescriptor, PropertyValueInternal> propValsByDescriptor
                = new VIU::Map<PropertyDescriptor, PropertyValueInternal>(propsCount);

            foreach (XmlNode cur in propertiesXml) {
                // Identity elements carry no property value.
                switch (cur.Name) {
                    case "entityId":
                    case "vcId":
                        continue;
                }
                Type propProviderType = PropertyProviderType(cur, constraintSpace);
                if (propProviderType != null) {
                    IEnumerable<PropertyValue> childProps = ExtractProperties(cur, result, serverUuid);
                    properties.AddRange(childProps);
                    continue;
                }

                PropertyDescriptor propertyDescriptor
                    = constraintSpace.PropertyDescriptorFor(propertyProviderType, cur.Name);

                if (propertyDescriptor == null) { // Hack: Maybe it's an undefined entity
                    if (cur.ChildNodes.Count > 0) {
                        IEnumerable<PropertyValue> childProps
                                = ExtractProperties(cur, result, serverUuid);
                        properties.AddRange(childProps);
                    }
                    continue;
                }

                // The map is local to this element, so the same property under different nested
                // providers yields separate values. The null check treats a missing entry as the
                // first occurrence.
                PropertyValueInternal propertyValue = propValsByDescriptor[propertyDescriptor];
                if (propertyValue == null) {
                    propertyValue = new PropertyValueImpl();
                    propertyValue.Descriptor = propertyDescriptor;
                    propertyValue.Value = null;
                    propValsByDescriptor[propertyDescriptor] = propertyValue;
                    properties.Add(propertyValue);
                } else if (propertyValue.Value != null) {
                    continue; // skip, we've already extracted this simplified property
                }
                propertyValue.Provider = defaultPropertyProvider;
                propertyValue.Value = ToCsObject(cur, propertyDescriptor.ValueType);
            }
            return new VirtualInfrastructureUtils.ImmutableList<PropertyValue>(properties);
        }

        /// <summary>
        /// A non-empty "type" attribute wins and is mapped through WsdlNameToCsType, so even an
        /// unknown name gives object and not null. Otherwise the element name is looked up as a
        /// type alias.
        /// </summary>
        private static Type PropertyProviderType(XmlNode propRoot,
                ConstraintSpaceInternal constraintSpace) {
            if (propRoot == null) {
                return null;
            }
            XmlAttributeCollection attributes = propRoot.Attributes;
            if (attributes != null) {
                XmlAttribute typeAttr = attributes["type"];
                if (typeAttr != null && !string.IsNullOrEmpty(typeAttr.Value)) {
                    return WsdlNameToCsType(typeAttr.Value);
                }
            }
            return constraintSpace.TypeByAlias(propRoot.Name);
        }

        /// <summary>
        /// An element with no "id" attribute belongs to the matched object. With an id, the
        /// provider is the managed object of that id and of the element's type on the same server,
        /// and an empty type gives null, leaving the provider to the property.
        /// </summary>
        private static object ResolvePropertyProvider(XmlNode propRoot,
                ResultItemInternal result, string serverUuid) {

            XmlAttribute providerIdAttr = propRoot.Attributes["id"];
            if (providerIdAttr == null) { // default target
                return result.MatchedObject;
            }

            SearchServiceInternal searchService = result.Search.Source;
            string moId = providerIdAttr.Value;
            string sourceVimName = propRoot.Attributes["type"].Value;
            if (string.IsNullOrEmpty(sourceVimName)) {
                // specified by property itself
                return null;
            }
            string moUuid = VirtualInfrastructure.ManagedObject.ToGuid(serverUuid, sourceVimName,
                                                                       moId);
            VmomiSupport.Service vimService = LookupVimService(serverUuid, searchService);
            return ManagedObjectFor(moUuid, sourceVimName, vimService);

        }

        /// <summary>
        /// Returns the query unchanged when it has no '{'. Otherwise, labeled parameter values are
        /// first turned into literals for the given language, and then the tokens are substituted.
        /// </summary>
        internal static string ResolveParamTokens(string query, ConstraintInternal constraint,
                VQ::LanguageId queryLangId, VirtualInfrastructure.Transformation<string> tokenTransformation) {
            if (query.IndexOf('{') < 0) {
                return query;
            }
            ConstraintDescriptorInternal constraintDescriptor = constraint.Spec;
            QueryExpressionDictionary exprDictionary
                = constraintDescriptor.Owner.QueryExpressionDictionary;
            IDictionary<ConstraintTokenDescriptor, object> paramVals
                = constraint.ParamValues;
            paramVals = ResolveQueryExpressions(paramVals, exprDictionary, queryLangId);
            query = Format(query, paramVals, tokenTransformation);
            return query;
        }

        /// <summary>
        /// Returns a new dictionary and leaves the input untouched. A value that is a labeled token
        /// value is swapped for the expression text filed for it under the given language, while
        /// plain values pass through as they are.
        /// </summary>
        internal static IDictionary<ConstraintTokenDescriptor, object> ResolveQueryExpressions(
                IDictionary<ConstraintTokenDescriptor, object> paramVals,
                QueryExpressionDictionary exprMap,
                VQ::LanguageId queryLangId) {

            IDictionary<ConstraintTokenDescriptor, object> paramref
                = new Dictionary<ConstraintTokenDescriptor, object>(paramVals.Count);
            foreach (ConstraintTokenDescriptor descriptor in paramVals.Keys) {
                object val = paramVals[descriptor];
                if (val is TokenValueDescriptor) {
                    val = exprMap[(TokenValueDescriptor)val, queryLangId];
                }
                paramref[descriptor] = val;
            }
            return paramref;
        }

        /// <summary>
        /// Converts an element's text to the property's value type, and missing or empty text gives
        /// null. Strings have the name escapes undone. Enums match their labels case-insensitively,
        /// so "poweredon" finds PoweredOn, and an unknown label gives null. Int, long and bool are
        /// parsed, and bad text makes Parse throw. A nullable type is converted as its underlying
        /// type.
        /// </summary>
        private static object ToCsObject(XmlNode wsdlXml, Type type) {
            if (wsdlXml == null || string.IsNullOrEmpty(wsdlXml.InnerText)) {
                return null;
            }
            string stringVal = wsdlXml.InnerText;
            if (type == typeof(string)) {
                return UnescapeVimEntityNameSpecialChars(stringVal);
            }
            if (typeof(System.Enum).IsAssignableFrom(type)) {
                string[] labels = Enum.GetNames(type);
                foreach (string label in labels) {
                    if (string.Compare(label, stringVal, true) == 0) {
                        return Enum.Parse(type, label);
                    }
                }
                return null;
            }
            if (type == typeof(int)) {
                return int.Parse(stringVal);
            }
            if (type == typeof(long)) {
                return long.Parse(stringVal);
            }
            if (type == typeof(bool)) {
                return bool.Parse(stringVal);
            }
            Type underlyingType = Nullable.GetUnderlyingType(type);
            if (underlyingType != null) {
                return ToCsObject(wsdlXml, underlyingType);
            }
            VIU::Diagnostics.Unknown.Assert(false, "Unhandled type: " + type.FullName);
            return null;
        }

        /// <summary>
        /// Builds size placeholder items whose matched objects are taken from the startup service
        /// under keys "match-0", "match-1" and so on. Each requested property gets a value by its
        /// type: a managed object keyed "prop-i", a random string of at most i+1 letters, a default
        /// value type, or an instance made by the parameterless constructor.
        /// </summary>
        private static List<ResultItemInternal> DummyResults(SearchInstanceInternal srchInst,
                                                             int size) {
            ResponseSpec resultsSpec = srchInst.ResultsSpec;
            QuerySpec querySpec = srchInst.QuerySpec;
            List<ResultItemInternal> results = new List<ResultItemInternal>(size);
            Constraint srchTarget = querySpec.Constraint;
            ConstraintSpaceInternal constraintSpace = srchInst.Source.ConstraintSpace;
            Type mtch = srchTarget.Spec.SearchTarget;
            for (int matchIt = 0; matchIt < size; matchIt++) {
                ResultItemInternal result = new ResultItemImpl();
                VmomiSupport.Service service = srchInst.Source.StartupService;
                object mtchObj = service.ManagedObjects[mtch, "match-" + matchIt];
                result.MatchedObject = mtchObj;
                IList<PropertyValue> properties = new List<PropertyValue>(size);
                foreach (VirtualInfrastructure.PropertyPath path in resultsSpec.PropertiesToRetrieve) {
                    Type propType = path.PropertyType;
                    object propObj;
                    if (typeof(VirtualInfrastructure.ManagedObject).IsAssignableFrom(propType)) {
                        propObj = service.ManagedObjects[propType, "prop-" + matchIt];
                    } else if (propType == typeof(string)) {
                        propObj = NewDummyString(matchIt + 1);
                    } else if (propType.IsValueType) {
                        propObj = Activator.CreateInstance(propType);
                    } else {
                        ConstructorInfo ctor = propType.GetConstructor(Type.EmptyTypes);
                        propObj = ctor.Invoke(null);
                    }
                    PropertyDescriptor propertyDescriptor = constraintSpace.PropertyDescriptorFor(path);
                    properties.Add(new PropertyValueImpl(mtchObj, propertyDescriptor, propObj));
                }
                result.Properties = new VirtualInfrastructureUtils.ImmutableList<PropertyValue>(properties);
                results.Add(result);
            }
            return results;
        }

        private static ConstraintTokenDescriptorInternal NewDummyParamToken() {
            ConstraintTokenDescriptorInternal decriptor = new ConstraintTokenDescriptorImpl();
            decriptor.Type = typeof(string);
            return decriptor;
        }

        /// <summary>
        /// Builds an operator token offering one labeled value per ComparisonOperator name; these
        /// values have no expressions filed for them.
        /// </summary>
        private static ConstraintTokenDescriptorInternal NewDummyOperatorToken() {
            ConstraintTokenDescriptorInternal decriptor = new ConstraintTokenDescriptorImpl();
            decriptor.Type = typeof(Enum);
            decriptor.Role = ConstraintTokenRole.Operator;
            string[] labels = Enum.GetNames(typeof(ComparisonOperator));
            List<TokenValueDescriptor> operatorValues 
                    = new List<TokenValueDescriptor>(labels.Length);
            foreach (string label in labels) {
                TokenValueDescriptorInternal paramValueDescr
                    = new TokenValueDescriptorImpl();
                paramValueDescr.Label = label;
                operatorValues.Add(paramValueDescr);
            }
            decriptor.LabeledValues = new VirtualInfrastructureUtils.ImmutableList<TokenValueDescriptor>(
                    operatorValues);
            return decriptor;
        }

        /// <summary>
        /// Converts parameter specs into token descriptors whose positions follow the spec order,
        /// starting at 0. Their labeled values are filed in the expression dictionary along the
        /// way.
        /// </summary>
        private static VIU::ReadOnlyList<ConstraintTokenDescriptor> ToConstraintTokenDescriptors
                (VIU::ReadOnlyList<VQ::ParameterSpec> paramSpecs, QueryExpressionDictionary exprDictionary) {
            List<ConstraintTokenDescriptor> tokenDtors
                = new List<ConstraintTokenDescriptor>(paramSpecs.Count);
            int pos = 0;
            foreach (VQ::ParameterSpec param in paramSpecs) {
                ConstraintTokenDescriptorInternal dtor
                    = new ConstraintTokenDescriptorImpl();
                dtor.Name = param.Key;
                dtor.Position = pos++;
                dtor.Type = ToConstraintTokenType(param.Type);
                dtor.Role = ToConstraintTokenRole(param.Role);
                dtor.LabeledValues = ToLabeledValues(param.Value, exprDictionary);
                tokenDtors.Add(dtor);
            }
            return new VirtualInfrastructureUtils.ImmutableList<ConstraintTokenDescriptor>(
                    tokenDtors);
        }
        private static VIU::ReadOnlyList<QueryJoin> ToQueryJoins(VIU::ReadOnlyList<VQ::QueryJoin> joinsSrc) {
            List<QueryJoin> joinsDtor = new List<QueryJoin>(joinsSrc.Count);
            foreach (VQ.QueryJoin join in joinsSrc) {
                QueryJoin queryJoin = new QueryJoinImpl();
                queryJoin.Id = join.Id;
                queryJoin.RelationshipId = join.RelationshipKey;
                // A join without a type keeps no entity type.
                if (join.Type != null) {
                    queryJoin.EntityType = WsdlNameToCsType(join.Type);
                }
                queryJoin.Expression = join.Expression;
                joinsDtor.Add(queryJoin);
            }
            return new VIU.ImmutableList<QueryJoin>(joinsDtor);
        }
        /// <summary>
        /// Only "operator" is recognized; every other role, null included, gives Unknown.
        /// </summary>
        private static ConstraintTokenRole ToConstraintTokenRole(string role) {
            switch (role) {
                case "operator":
                    return ConstraintTokenRole.Operator;
            }
            return ConstraintTokenRole.Unknown;
        }

        /// <summary>
        /// Each labeled value is filed in the expression dictionary once per language literal,
        /// keyed by the new descriptor. This is the entry ResolveQueryExpressions reads when that
        /// value is chosen as a parameter.
        /// </summary>
        private static VIU::ReadOnlyList<TokenValueDescriptor> ToLabeledValues(
                VIU::ReadOnlyList<VQ::ValueSpec> paramValueSpecs, QueryExpressionDictionary exprDictionary) {

            List<TokenValueDescriptor> labeledValues
                        = new List<TokenValueDescriptor>(paramValueSpecs.Count);

            foreach (VQ::ValueSpec valSpec in paramValueSpecs) {
                TokenValueDescriptorInternal dtor = new TokenValueDescriptorImpl();

                dtor.Label = valSpec.Label;

                foreach (KeyValuePair<VQ::LanguageId, string> literal in valSpec.Literals) {
                    exprDictionary[dtor, literal.Key] = literal.Value;
                }
                labeledValues.Add(dtor);
            }

            return new VirtualInfrastructureUtils.ImmutableList<TokenValueDescriptor>(labeledValues);
        }

        /// <summary>
        /// Maps a parameter type name to a CLR type, with "enum" and "ENUM" both giving
        /// System.Enum. Any other name raises the diagnostic and gives null.
        /// </summary>
        private static Type ToConstraintTokenType(string type) {
            switch (type) {
                case "string":
                    return typeof(string);
                case "int":
                    return typeof(int);
                case "uint":
                    return typeof(uint);
                case "enum":
                case "ENUM":
                    return typeof(System.Enum);
                case "float":
                    return typeof(float);
                case "char":
                    return typeof(char);
            }
            VIU::Diagnostics.Unknown.Assert(false, "unhandled param type :" + type);

            return null;
        }
        #endregion
    }
}
