using System;
using System.Collections.Generic;
using EvteTo.VimServices.Query;

namespace EvteTo.VimServices.Search.Impl {
   /// <summary>
   /// Writes a search as a naming-service query: the target type's expression, then one
   /// "property=value" term per equality constraint, joined by '&amp;', e.g.
   /// "VirtualMachine?name=vm1&amp;runtime/powerState=poweredOn". Other constraints cannot be
   /// written this way.
   /// </summary>
   internal class NamingQueryUtils {

      internal static string ToQuery(QuerySpecInternal querySpec, ResponseSpec resultsSpec) {
         ConstraintInternal constraint = querySpec.Constraint;
         QueryExpressionDictionary exprDictionary = constraint.SearchService.QueryExpressionDictionary;
         List<string> terms = new List<string>();
         AddTerms(constraint, exprDictionary, terms);
         string typeExpr = exprDictionary[constraint.Spec.SearchTarget, LanguageId.Url];
         return string.Format("{0}?{1}", typeExpr, string.Join("&", terms.ToArray()));
      }

      static void AddTerms(Constraint constraint, QueryExpressionDictionary exprDictionary, List<string> terms) {
         CompositeConstraint composite = constraint as CompositeConstraint;
         if (composite != null && composite.Conjoiner == ConstraintConjoiner.And) {
            foreach (Constraint nested in composite.NestedConstraints) {
               AddTerms(nested, exprDictionary, terms);
            }
            return;
         }
         SimplePropertyConstraintInternal property = constraint as SimplePropertyConstraintInternal;
         if (property == null || property.ComparisonOperator != ComparisonOperator.Equals) {
            throw new NotImplementedException("The naming service takes only equality constraints joined by And");
         }
         SearchServiceInternal searchService = property.SearchService;
         object value = property.ComparativeValues[0];
         // Enum values are written in their service-side spelling, as in the XQuery forms.
         string text = value is Enum ? searchService.StartupService.TypeDomainConverter.ToVmodlEnum(value) : value.ToString();
         PropertyDescriptor descriptor = searchService.ConstraintSpace.PropertyDescriptorFor(property.ObjectProperty);
         terms.Add(string.Format("{0}={1}", exprDictionary[descriptor, LanguageId.Url], Uri.EscapeDataString(text)));
      }
   }
}
