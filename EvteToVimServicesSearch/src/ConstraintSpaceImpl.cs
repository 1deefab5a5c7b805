using System;
using System.Collections.Generic;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
using QSvc = EvteTo.VimServices.Query;
namespace EvteTo.VimServices.Search {
    /// <summary>
    /// The types, properties and relationships a search is built from. They are read from the
    /// metadata source on first use, and the property expressions go into the owner's query
    /// expression dictionary.
    /// </summary>
    class ConstraintSpaceImpl : ConstraintSpaceInternal {
        public SearchServiceInternal Owner { get; set; }

        public QSvc.ConstraintSource Source {
            get { return source_; }
            set { source_ = value; types_ = null; }
        }

        PropertyDescriptor ConstraintSpace.PropertyDescriptorFor(PropertyPath propPath) {
            return PropertyDescriptorFor(propPath);
        }

        PropertyDescriptor ConstraintSpace.PropertyDescriptorFor(Type providerType, string propName) {
            return PropertyDescriptorFor(providerType, propName);
        }

        TypeRelationDescriptor ConstraintSpace.RelationshipDescriptorFor(PropertyDescriptor prop) {
            return RelationshipDescriptorFor(prop);
        }

        public ReadOnlyList<PropertyDescriptorInternal> PropertyDescriptors(Type searchTarget, Type propertyType) {
            Load();
            return new ImmutableList<PropertyDescriptorInternal>(properties_.FindAll(
                pd => pd.ProviderType.IsAssignableFrom(searchTarget) && pd.ValueType == propertyType));
        }

        /// <summary>
        /// The properties marked "textSearch" in the metadata that belong to the target type, its
        /// base types or, for a general target such as object, its subtypes.
        /// </summary>
        public ReadOnlyList<PropertyDescriptorInternal> TextSearchProperties(Type searchTarget) {
            Load();
            return new ImmutableList<PropertyDescriptorInternal>(properties_.FindAll(
                pd => pd.MiscAttributes.ContainsKey("textSearch") && pd.MiscAttributes["textSearch"] == "true" &&
                      (pd.ProviderType.IsAssignableFrom(searchTarget) || searchTarget.IsAssignableFrom(pd.ProviderType))));
        }

        public ReadOnlyList<TypeRelationDescriptor> RelationshipsFor(Type relationshipSource) {
            Load();
            List<TypeRelationDescriptor> found = new List<TypeRelationDescriptor>();
            foreach (TypeRelationDescriptorInternal relation in relations_.Values)
                if (relation.RelationshipSource == relationshipSource) found.Add(relation);
            return new ImmutableList<TypeRelationDescriptor>(found);
        }

        /// <summary>
        /// The relationship that follows the given property, or null when it leads nowhere.
        /// </summary>
        public TypeRelationDescriptorInternal RelationshipDescriptorFor(PropertyDescriptor prop) {
            Load();
            foreach (TypeRelationDescriptorInternal relation in relations_.Values)
                if (relation.Relationship == prop) return relation;
            return null;
        }

        public TypeRelationDescriptorInternal RelationshipDescriptorById(string id) {
            Load();
            TypeRelationDescriptorInternal relation;
            relations_.TryGetValue(id, out relation);
            return relation;
        }

        public PropertyDescriptorInternal PropertyDescriptorFor(PropertyPath propPath) {
            Load();
            return properties_.Find(pd => pd.PathSpec != null && pd.PathSpec == propPath);
        }

        /// <summary>
        /// Looks the property up by name on the provider type or on one of its base types; null
        /// for an unknown provider.
        /// </summary>
        public PropertyDescriptorInternal PropertyDescriptorFor(Type providerType, string propName) {
            Load();
            if (providerType == null) return null;
            return properties_.Find(pd => pd.Name == propName && pd.ProviderType.IsAssignableFrom(providerType));
        }

        public Type TypeByAlias(string alias) {
            Load();
            TypeDescriptorInternal type = types_.Find(td => td.Alias == alias);
            return type == null ? null : type.Type;
        }

        public TypeDescriptorInternal DescriptorFor(Type type) {
            Load();
            return types_.Find(td => td.Type == type);
        }

        /// <summary>
        /// Types come first, since a property's full title names its provider's type, and
        /// properties before relationships, which are the properties that lead to other types.
        /// </summary>
        void Load() {
            lock (this) {
                if (types_ != null) return;
                types_ = new List<TypeDescriptorInternal>();
                foreach (QSvc.TypeMapping mapping in source_.TypeMappings) {
                    TypeDescriptorInternal type = new TypeDescriptorImpl();
                    type.Type = Impl.Utils.WsdlNameToCsType(mapping.Type);
                    type.Alias = mapping.Alias;
                    type.Title = mapping.Title;
                    types_.Add(type);
                }
                properties_ = new List<PropertyDescriptorInternal>();
                foreach (QSvc.PropertyMapping mapping in source_.PropertyMappings) {
                    TypeDescriptorInternal provider = DescriptorFor(Impl.Utils.WsdlNameToCsType(mapping.ProviderType));
                    PropertyDescriptorInternal prop = Impl.Utils.NewPropertyDescriptor(mapping, provider);
                    foreach (KeyValuePair<QSvc.LanguageId, string> expr in mapping.QueryExpressions)
                        Owner.QueryExpressionDictionary[prop, expr.Key] = expr.Value;
                    properties_.Add(prop);
                }
                relations_ = new Dictionary<string, TypeRelationDescriptorInternal>();
                foreach (QSvc.TypeRelationship mapping in source_.TypeRelationships) {
                    TypeRelationDescriptorInternal relation = new TypeRelationDescriptorImpl();
                    relation.ConstraintSpace = this;
                    relation.Id = mapping.Id;
                    relation.InverseRelationshipId = mapping.InverseRelationship;
                    relation.Relationship = PropertyDescriptorFor(Impl.Utils.WsdlNameToCsType(mapping.Type), mapping.PropertyName);
                    relations_[relation.Id] = relation;
                }
            }
        }

        QSvc.ConstraintSource source_;
        List<TypeDescriptorInternal> types_;
        List<PropertyDescriptorInternal> properties_;
        Dictionary<string, TypeRelationDescriptorInternal> relations_;
    }
}
