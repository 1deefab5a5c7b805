/*
 * Keeps expressions set through the three settable indexers in one dictionary keyed by a
 * (descriptor, language) tuple, so the constraint space's load can fill it per property and
 * language. The type and relationship indexers instead scan the constraint space's source mappings
 * on every read, and they have no setters.
 */
using System;
using System.Collections.Generic;
using QSvc = EvteTo.VimServices.Query;
namespace EvteTo.VimServices.Search {
    /// <summary>
    /// The text of each descriptor in each query language. A descriptor with no expression for a
    /// language gets its language-neutral (Generic) one. Type and relationship expressions are
    /// read from the metadata of the service's constraint space.
    /// </summary>
    class QueryExpressionDictionaryImpl : QueryExpressionDictionary {
        public SearchServiceInternal SearchService { get; set; }

        public string this[ConstraintDescriptor descriptor, QSvc.LanguageId ql] {
            get { return Lookup(descriptor, ql); }
            // Setting the same descriptor and language again overwrites the earlier text.
            set { exprs_[Tuple.Create((object)descriptor, ql)] = value; }
        }

        public string this[TokenValueDescriptor descriptor, QSvc.LanguageId ql] {
            get { return Lookup(descriptor, ql); }
            set { exprs_[Tuple.Create((object)descriptor, ql)] = value; }
        }

        public string this[PropertyDescriptor prop, QSvc.LanguageId ql] {
            get { return Lookup(prop, ql); }
            set { exprs_[Tuple.Create((object)prop, ql)] = value; }
        }

        public string this[Type type, QSvc.LanguageId ql] {
            get {
                // The first mapping whose WSDL name converts to the type is used; the result is
                // null when no mapping matches.
                foreach (QSvc.TypeMapping mapping in SearchService.ConstraintSpace.Source.TypeMappings)
                    if (Impl.Utils.WsdlNameToCsType(mapping.Type) == type) return Lookup(mapping.QueryExpressions, ql);
                return null;
            }
        }

        public string this[TypeRelationDescriptor relation, QSvc.LanguageId ql] {
            get {
                foreach (QSvc.TypeRelationship mapping in SearchService.ConstraintSpace.Source.TypeRelationships)
                    if (mapping.Id == relation.Id) return Lookup(mapping.QueryExpressions, ql);
                return null;
            }
        }

        /// <summary>
        /// Tuple equality compares components, so the key matches by the descriptor's own Equals.
        /// For example, with only a Generic entry, asking for Url returns that entry; with neither
        /// entry, the result is null.
        /// </summary>
        string Lookup(object key, QSvc.LanguageId ql) {
            string expr;
            if (exprs_.TryGetValue(Tuple.Create(key, ql), out expr)) return expr;
            exprs_.TryGetValue(Tuple.Create(key, QSvc.LanguageId.Generic), out expr);
            return expr;
        }

        static string Lookup(KeyValuePair<QSvc.LanguageId, string>[] exprs, QSvc.LanguageId ql) {
            string generic = null;
            foreach (KeyValuePair<QSvc.LanguageId, string> expr in exprs) {
                // An exact match returns at once. For example, for [(Generic,"a"),(Url,"b")],
                // asking for Url gives "b" and asking for any other language gives "a".
                if (expr.Key == ql) return expr.Value;
                if (expr.Key == QSvc.LanguageId.Generic) generic = expr.Value;
            }
            return generic;
        }

        readonly Dictionary<Tuple<object, QSvc.LanguageId>, string> exprs_ = new Dictionary<Tuple<object, QSvc.LanguageId>, string>();
    }
}
