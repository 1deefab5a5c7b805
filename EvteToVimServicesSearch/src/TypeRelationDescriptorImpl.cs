using System;
using VirtualInfrastructure;
namespace EvteTo.VimServices.Search {
    /// <summary>
    /// Describes a relationship between two types through a property descriptor. The source is the
    /// property's provider type. The target is the property's value type, reduced to its element
    /// type for ArrayObject types. The descriptor can only be set through the internal interface,
    /// which computes the target when it is set. The inverse relationship is looked up by id in the
    /// constraint space and cached.
    /// </summary>
    class TypeRelationDescriptorImpl : TypeRelationDescriptorInternal, TypeRelationDescriptor {
        public PropertyDescriptor Relationship {
                      get { return relationship_; }
        }
        public ConstraintSpaceInternal ConstraintSpace {
            get { return constraintSpace_; }
            set { constraintSpace_ = value; }
        }
        public string Id {
            get { return id_; }
            set { id_ = value; }
        }
        public string Title {
            get {
                // Title and source are null while no relationship is set.
                if (relationship_ != null) return relationship_.Title;
                return null;
            }
        }
        public Type RelationshipSource {
            get { return relationship_ == null ? null : relationship_.ProviderType; }
        }
        public Type RelationshipTarget {
            get { return relationshipTarget_; }
        }
        PropertyDescriptorInternal TypeRelationDescriptorInternal.Relationship {
            get { return relationship_; }
            set {
                // Reassigning the same descriptor skips recomputing the target.
                if (relationship_ == value) return;
                relationship_ = value;
                // The target is recomputed only for a non-null descriptor.
                if (relationship_ != null) {
                    relationshipTarget_ = relationship_.ValueType;
                    // ArrayObject value types are replaced by their element type, so the target
                    // names the type of each related object rather than the collection.
                    if (typeof(ArrayObject).IsAssignableFrom(relationshipTarget_)) 
                        relationshipTarget_ = ArrayObject.GetElementType(relationshipTarget_);
                }
            }
        }
        public bool IsCardinalityMultiple {
            // False when no relationship is set.
            get { return relationship_ != null && relationship_.IsCardinalityMultiple; }
        }
        public string InverseRelationshipId {
            get { return inverseRelationshipId_; }
            set { inverseRelationshipId_ = value; }
        }
        public TypeRelationDescriptorInternal InverseRelationship {
            get {
                // The lookup needs ConstraintSpace to be set. Only a non-null result is cached, so
                // a failed lookup is repeated on the next read.
                if (inverseRelationship_ == null)
                    inverseRelationship_ = constraintSpace_.RelationshipDescriptorById(inverseRelationshipId_);
                return inverseRelationship_;
            }
        }

        // Do not hide override ToString
        public override string ToString() {
            // Falls back to the default ToString when the id is null or empty.
            if (!string.IsNullOrEmpty(id_)) return id_;
            return base.ToString();
        }

        ConstraintSpaceInternal constraintSpace_;
        string id_;
        PropertyDescriptorInternal relationship_;
        Type relationshipTarget_;

        string inverseRelationshipId_;
        TypeRelationDescriptorInternal inverseRelationship_;
    }
}
