/*
 * Builds XQuery fragments for the search service. FunctionDefinitionsIfApplicable scans a finished
 * constraint query for calls to local: helper functions and returns the prolog declarations those
 * calls need. The type-matching methods turn a Type into an @type predicate or a doc-set
 * expression through the search service's QueryExpressionDictionary. ToTextSearchInfo and
 * TokenTransform quote and escape user text, then turn it into xhive:fts calls or string
 * comparisons. The remaining methods build element tags and $-qualified paths.
 */
using System;
using System.Text.RegularExpressions;

using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using EvteTo.VimServices.Query;

namespace EvteTo.VimServices.Search.Impl {
	/// <summary>
	/// Pairs a format with two placeholders, the target and then the keyword, with keyword text
	/// that is already escaped and translated.
	/// </summary>
	internal class TextSearchInfo {
		public string ExprFormat;
		public string KeywordText;
	}

	/// <summary>
	/// To be used between only XQueryManager and RootXQueryForm,
	/// useful in general to construct XQueries
	/// </summary>
	internal class CommonXQueryUtils
	{
		/// <summary>
		/// In Regex.Replace, $0 stands for the whole match, so each special character gets a
		/// backslash before it; for example, a+b becomes a\+b.
		/// </summary>
		private const string XhiveFtsEscapeReplacementPattern = @"\$0";
		// The set of special characters according to the xHive spec is as follows
		// + - ! ( ) : ^ [ ] { } ~ ?
		private static Regex XhiveFtsEscapeSearchPattern = new Regex(@"[+\-!():^[\]{}~?]",
			RegexOptions.Compiled);


		/// <summary>
		/// Figures out which customizable XQuery functions like local:getAncestors,
		/// local:getDescendants etc.. are to be included in the XQuery expression by
		/// searching for their string representations in the query string passed to it.
		/// The corresponding definitions are returned, with one entry per line
		/// (ie., delimited by "\n")
		/// </summary>
		/// <param name="constraintsXQuery">The wrapped query string, which consists only
		/// of constraints or subconstraints</param>
		/// <returns>The definitions to be included in the query prolog, if any
		/// Will return string.Empty if there are no definitions</returns>
		internal static string FunctionDefinitionsIfApplicable(string constraintsXQuery) {
			string functionDefinitions = string.Empty;
			bool includesGetAncestorsOfVmsFunc = false;
			bool includesGetAncestorsInclusiveFunc = false;
			if (constraintsXQuery.Contains("local:getAncestorsOfVms(")) {
				functionDefinitions +=
					"declare function local:getAncestorsOfVms($doc) { let $vms := $doc[@type=\"VirtualMachine\"] let $parents := ( /doc[@id=$vms/parent], /doc[@id=$vms/resourcePool] ) return if ($parents) then ($parents, local:getAncestors($parents)) else () };\n";
				includesGetAncestorsOfVmsFunc = true;
			}
			if (constraintsXQuery.Contains("local:getAncestorsInclusive(")) {
				functionDefinitions +=
					"declare function local:getAncestorsInclusive($doc) { ($doc, local:getAncestors($doc)) };\n";
				includesGetAncestorsInclusiveFunc = true;
			}
			// The other two ancestor helpers call local:getAncestors in their bodies, so its
			// declaration is added whenever either of them is, even if the query never calls it
			// directly. Because each check includes the opening parenthesis,
			// local:getAncestorsOfVms( does not count as a call of local:getAncestors.
			if (includesGetAncestorsOfVmsFunc ||
				includesGetAncestorsInclusiveFunc ||
				constraintsXQuery.Contains("local:getAncestors(")) {
				functionDefinitions +=
					"declare function local:getAncestors($doc) { let $parents := /doc[@id=$doc/parent] return if ($parents) then ($parents, local:getAncestors($parents)) else () };\n";
			}
			if (constraintsXQuery.Contains("local:getDescendants(")) {
				functionDefinitions +=
					"declare function local:getDescendants($doc) { let $children := /doc[parent=$doc/@id] return if ($children) then ($children, local:getDescendants($children)) else () };\n";
			}
			// As with the ancestor checks, the parenthesis stops local:getDescendants( from
			// matching calls of this variant.
			if (constraintsXQuery.Contains("local:getDescendants_RpStyle(")) {
				functionDefinitions +=
					"declare function local:getDescendants_RpStyle($doc) { let $children := distinct-nodes( (/doc[parent=$doc/@id], /doc[@type=\"VirtualMachine\" and resourcePool=$doc/@id]) ) return if ($children) then ($children, local:getDescendants_RpStyle($children)) else () };\n";
			}
			return functionDefinitions;
		}

		internal static string TypeMatchingExpression(Type type,
			SearchServiceInternal searchService) {
			// Null means the type is not a ManagedObject, and empty means the dictionary has no
			// optimized XQuery entry for it; TypeMatchingDocsExpr handles these two cases
			// differently.
			if (!typeof(ManagedObject).IsAssignableFrom(type)) {
				return null;
			}
			QueryExpressionDictionary exprDictionary = searchService
				.QueryExpressionDictionary;
			string typeExpr = exprDictionary[type, LanguageId.OptimizedXQuery];
			if (string.IsNullOrEmpty(typeExpr)) {
				return string.Empty;
			}
			if (typeExpr.Contains(" ")) {
				return string.Format("xhive:fts(@type, '{0}')", typeExpr);
			}
			return string.Format("@type=\"{0}\"", typeExpr);
		}

		internal static string TypeMatchingDocsExpr(string baseDocsExpr, Type type,
			SearchServiceInternal searchService) {
			String typeExpr = CommonXQueryUtils.TypeMatchingExpression(type, searchService);
			// For a type outside ManagedObject, the dictionary entry is treated as a whole doc-set
			// expression rather than as a predicate.
			if (typeExpr == null) {
				QueryExpressionDictionary exprDictionary = searchService
					.QueryExpressionDictionary;
				return TreatDictExprForTypeAsDocsSetDefn(baseDocsExpr, type, exprDictionary);
			}
			if (string.IsNullOrEmpty(baseDocsExpr)) {
				baseDocsExpr = "/doc";
			}
			if (string.IsNullOrEmpty(typeExpr)) {
				return baseDocsExpr;
			}
			// For example, base /doc with the entry VirtualMachine gives
			// /doc[@type="VirtualMachine"].
			return string.Format("{0}[{1}]", baseDocsExpr, typeExpr);
		}

		private static string TreatDictExprForTypeAsDocsSetDefn(
			string baseDocsExpr, Type type, QueryExpressionDictionary exprDictionary) {
			LanguageId queryLanguageId = LanguageId.OptimizedXQuery;
			string result = exprDictionary[type, queryLanguageId];
			// An entry that already starts with the base expression is returned as it is;
			// otherwise the two sets are intersected, so /doc and $x/y give (/doc) intersect
			// ($x/y).
			if (string.IsNullOrEmpty(baseDocsExpr) ||
				result.StartsWith(baseDocsExpr)) {
				return result;
			}
			string exprForDocsforType = string.Format("({0}) intersect ({1})",
				baseDocsExpr, result);
			return exprForDocsforType;
		}

		internal static string ReplaceTargetIdWith(string expr, string replacement) {
			// Rewrites each reference to the default target variable into a reference to the
			// replacement variable, so an expression built for the default target can address
			// another set.
			return expr.Replace("$" + Utils.DefaultTargetId, "$" + replacement);
		}

		internal static TextSearchInfo ToTextSearchInfo(string searchText) {
			TextSearchInfo ret = new TextSearchInfo();
			ret.ExprFormat = "xhive:fts({0}, '{1}')";
			// Order matters here: quote doubling and XML escaping run before the xhive special
			// characters are backslash-escaped, and the translator sees the fully escaped text.
			string text = PrepareForTextComparison(searchText);
			text = XhiveFtsEscapedString(text);
			Translator translator = new XQuerySearchTextTranslatorImpl();
			string keywordText = translator.Translate(text);
			ret.KeywordText = keywordText;
			return ret;
		}

		internal static string TokenTransform(string token) {
			// A token has the form comparison:property:text; a colon inside the text yields more
			// than three parts, and the token is rejected with null.
			string[] components = token.Split(new char[] { ':' });
			if (components.Length != 3) {
				return null;
			}
			//By this point we have always have three components
			string comparisonType = components[0];
			string propName = components[1];
			string text = components[2];
			text = PrepareForTextComparison(text);
			// Text wrapped in double quotes keeps its case; any other text is lowercased and
			// compared case-insensitively.
			bool lookingForExactMatch = IsLookingForExactMatch(text);
			if (!lookingForExactMatch) {
				text = text.ToLower();
			}
			string conjunctTempl;
			switch (comparisonType) {
				case "text_contains":
					conjunctTempl = "xhive:fts({0}, '{1}')";
					text = XhiveFtsEscapedString(text);
					// For example, text_contains:name:Vm1 gives xhive:fts(name, '*vm1*'); a quoted
					// phrase keeps its quotes and gets no wildcards.
					if (!lookingForExactMatch) {
						text = string.Format("*{0}*", text);
					}
					break;
				case "text_equals":
					if (lookingForExactMatch) {
						//$name='A single string',
						//meaning a single igual possibly with spaces
						text = text.Trim(new char[] { '"' });
						// For example, text_equals:name:"Web 01" gives name='Web 01', while the
						// unquoted Web 01 gives lower-case(name)='web 01'.
						conjunctTempl = "{0}='{1}'";
					} else {
						conjunctTempl = "lower-case({0})='{1}'";
					}
					break;
				case "text_unequals":
					if (lookingForExactMatch) {
						//meaning a single igual possibly with spaces
						text = text.Trim(new char[] { '"' });
						conjunctTempl = "{0}!='{1}'";
					} else {
						conjunctTempl = "lower-case({0})!='{1}'";
					}
					break;
				default:
					return null;
			}
			string conjunct = string.Format(conjunctTempl,
				propName, text);
			return conjunct;
		}

		private static bool IsLookingForExactMatch(string text) {
			return Regex.IsMatch(text, @"^""[^""]+""$");
		}

		private static string PrepareForTextComparison(string text) {
			string ret = text.Trim();
			ret = Utils.EscapeVimEntityNameSpecialChars(ret);
			// Single quotes are doubled because the text lands inside a single-quoted XQuery
			// literal, and an ampersand becomes an XML entity.
			ret = ret.Replace("'", "''");
			ret = ret.Replace("&", "&amp;");
			return ret;
		}

		private static string XhiveFtsEscapedString(string text) {
			return XhiveFtsEscapeSearchPattern.Replace(text,
				XhiveFtsEscapeReplacementPattern);
		}

		internal static string PropertyGroupTagFor(string tagName, string providerIdXQuery,
			string providerTypeXQuery) {
			if (string.IsNullOrEmpty(tagName)) {
				return string.Empty;
			}
			// Without a provider id, the tag carries at most a type attribute; with an id, both
			// the id and type attributes are written, even when the type is empty.
			if (string.IsNullOrEmpty(providerIdXQuery)) {
				if (string.IsNullOrEmpty(providerTypeXQuery)) {
					return string.Format("<{0}>", tagName);
				}
				return string.Format("<{0} type=\"{1}\">", tagName, providerTypeXQuery);
			}
			return string.Format("<{0} id=\"{1}\" type=\"{2}\">", tagName,
				providerIdXQuery, providerTypeXQuery);
		}

		internal static string NodeBeginTag(string tagName,
			[Optional] string attrib) {
			if (string.IsNullOrEmpty(tagName)) {
				return string.Empty;
			}
			return string.Format("<{0}>", tagName);
		}

		internal static string NodeEndTag(string tagName) {
			if (string.IsNullOrEmpty(tagName)) {
				return string.Empty;
			}
			return string.Format("</{0}>", tagName);
		}

		internal static string PropertyGroupTagNameFor(PropertyProviderInfo provider,
			ConstraintDescriptorInternal descriptor) {
			ConstraintSpaceInternal cs = descriptor.Owner.ConstraintSpace;
			// Properties of the default target get an empty name, which makes the tag methods
			// above emit nothing; other providers are grouped under the alias of their type's
			// constraint descriptor.
			if (provider.Id != Utils.DefaultTargetId) {
				Type provType = provider.PropertyDescriptor.ProviderType;
				return cs.DescriptorFor(provType).Alias;
			}
			return string.Empty;
		}

		internal static string ToQualifiedXPath(string docId, string xpath) {
			return string.Format("${0}/{1}", docId, xpath);
		}
	}
}
