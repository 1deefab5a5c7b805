/*
 * Plain descriptor classes whose members are set after construction, for example by the constraint
 * space's metadata load, which creates TypeDescriptorImpl objects. Two members are computed
 * instead of stored: a property's multiplicity comes from its value type, and a query join
 * resolves its relationship by id through its constraint descriptor's owner on each read.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;
namespace EvteTo.VimServices.Search {
    /// <summary>
    /// A constraint's template. It starts with no default return properties, so descriptors
    /// built for a single property or object can be iterated like those from the metadata.
    /// </summary>
    class ConstraintDescriptorImpl : ConstraintDescriptorInternal {
        public SearchServiceInternal Owner { get; set; }
        public Type SearchTarget { get; set; }
        public string Name { get; set; }
        public string PropertyTitle { get; set; }
        [Optional]
        public string HelpText { get; set; }
        public ReadOnlyList<ConstraintTokenDescriptor> SpecificationFormat { get; set; }
        public ReadOnlyList<ReturnPropertySpecInternal> DefaultReturnProperties { get; set; }
            = new ImmutableList<ReturnPropertySpecInternal>(new ReturnPropertySpecInternal[0]);
        public ReadOnlyList<QueryJoin> QueryJoins { get; set; }
        /// <summary>
        /// Get-only: the list is created with the object, so callers add equivalents to it rather
        /// than replacing it.
        /// </summary>
        public List<ConstraintDescriptorInternal> EquivalentConstraints { get; } = new List<ConstraintDescriptorInternal>();
    }

    class CompositeConstraintDescriptorImpl : ConstraintDescriptorImpl, CompositeConstraintDescriptorInternal {
        /// <summary>
        /// Starts as an empty list, so nested descriptors can be added without first assigning one.
        /// </summary>
        public IList<ConstraintDescriptor> NestedDescriptors { get; set; } = new List<ConstraintDescriptor>();
        public ConstraintConjoiner Conjoiner { get; set; }
    }

    class RelationalConstraintDescriptorImpl : ConstraintDescriptorImpl, RelationalConstraintDescriptorInternal {
        /// <summary>
        /// A list of relationship descriptors rather than a single one, the same form
        /// NewRelationalConstraintDescriptorSet takes.
        /// </summary>
        public ReadOnlyList<TypeRelationDescriptor> Relationship { get; set; }
        public ConstraintDescriptor ConstraintOnRelationshipTarget { get; set; }
    }

    class ConstraintTokenDescriptorImpl : ConstraintTokenDescriptorInternal {
        public string Name { get; set; }
        public Type Type { get; set; }
        public int Position { get; set; }
        public ConstraintTokenRole Role { get; set; }
        [Optional]
        public PropertyDescriptorInternal Property { get; set; }
        [Optional]
        public ReadOnlyList<TokenValueDescriptor> LabeledValues { get; set; }
        // Do not hide override ToString
        public override string ToString() { return Name; }
    }

    /// <summary>
    /// The constraint space matches on Name and ProviderType and treats ProviderType as a base, so
    /// a property declared on a base type is found for any subtype through IsAssignableFrom.
    /// </summary>
    class PropertyDescriptorImpl : PropertyDescriptorInternal {
        public string Name { get; set; }
        public Type ProviderType { get; set; }
        public string Title { get; set; }
        public string FullTitle { get; set; }
        public Type ValueType { get; set; }
        /// <summary>
        /// Path-based lookup in the constraint space skips descriptors whose PathSpec is null.
        /// </summary>
        [Optional]
        public PropertyPath PathSpec { get; set; }
        /// <summary>
        /// True for array-valued properties, such as the list of a host's virtual machines.
        /// </summary>
        public bool IsCardinalityMultiple {
            // For example, a ValueType of string[] or of an ArrayObject subtype gives true, string
            // gives false, and an unset (null) ValueType gives false.
            get { return ValueType != null && (ValueType.IsArray || typeof(ArrayObject).IsAssignableFrom(ValueType)); }
        }
        /// <summary>
        /// Free-form string attributes from the metadata; the constraint space reads the
        /// "textSearch" key and counts a property as text-searchable only when its value is exactly
        /// "true".
        /// </summary>
        public ReadOnlyMap<string, string> MiscAttributes { get; set; }
        // Do not hide override ToString
        public override string ToString() { return FullTitle ?? Name; }
    }

    class PropertyValueImpl : PropertyValueInternal {
        public PropertyValueImpl() { }
        public PropertyValueImpl(object provider, PropertyDescriptor descriptor, object value) {
            Provider = provider;
            Descriptor = descriptor;
            Value = value;
        }
        public object Provider { get; set; }
        public PropertyDescriptor Descriptor { get; set; }
        public object Value { get; set; }
    }

    /// <summary>
    /// A join to another entity through a relationship of the constraint space; without an
    /// explicit type the joined entity is the relationship's target.
    /// </summary>
    class QueryJoinImpl : QueryJoin {
        public ConstraintDescriptorInternal ConstraintDescriptor { get; set; }
        public string Id { get; set; }
        public string RelationshipId { get; set; }
        public TypeRelationDescriptorInternal Relationship {
            // Not stored: it is looked up by RelationshipId on every read, so ConstraintDescriptor
            // and its Owner must be set first.
            get { return ConstraintDescriptor.Owner.ConstraintSpace.RelationshipDescriptorById(RelationshipId); }
        }
        public Type EntityType {
            // An explicitly set type wins; setting null brings back the fallback to the
            // relationship's target.
            get { return entityType_ ?? Relationship.RelationshipTarget; }
            set { entityType_ = value; }
        }
        [Optional]
        public string Expression { get; set; }
        Type entityType_;
    }

    class TypeDescriptorImpl : TypeDescriptorInternal {
        public Type Type { get; set; }
        public string Alias { get; set; }
        public string Title { get; set; }
    }

    class VimServerSpecImpl : VimServerSpec {
    }
}
