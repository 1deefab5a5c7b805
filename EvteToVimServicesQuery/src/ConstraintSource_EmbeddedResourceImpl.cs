/*
 * Supplies constraint, property, type and relationship metadata read from XML resources in
 * METADATA_RES_NAMESPACE. Each kind is loaded the first time its accessor is used, and a null
 * backing field is what marks it as not yet loaded. Constraints are grouped by their target string
 * in a dictionary, so ConstraintsFor can answer for one target, for all targets, or with an empty
 * list. Mappings and relationships are each wrapped once into immutable lists, and later calls
 * return that same instance.
 */
namespace EvteTo.VimServices.Query {
   using EvteTo;   
   using System;
   using System.Xml;
   using System.Collections.Generic;
   using VirtualInfrastructure;
   using VirtualInfrastructure.Utils;

   /// <summary>
   /// Constraint Source read from an embedded XML resource
   /// </summary>
   class ConstraintSource_EmbeddedResourceImpl: ConstraintSource {

      //Metadata Resource Namespace
      private const string METADATA_RES_NAMESPACE = "EvteTo.VimServices.Query.Impl.Data";
   
      /// <summary>
      /// Maps each target to its constraints in resource order; null until the first ConstraintsFor
      /// call.
      /// </summary>
      private Dictionary<string, List<Constraint>> _constraintMap;
      private ReadOnlyList<PropertyMapping> _propertyMappings;
      private ReadOnlyList<TypeMapping> _typeMappings;
      private ReadOnlyList<TypeRelationship> _typeRelationships;

      /// <summary>
      /// Load Constraint Metadata
      /// </summary>
      void LoadConstraintsMetadata() {      
         XmlDocument xmlDoc = ResourceUtils.LoadXmlResource(METADATA_RES_NAMESPACE, 
                                         "constraints");
         // Created before parsing so LoadConstraint can add to it; if a constraint throws, the
         // exception escapes with the map already assigned and only partly filled.
         _constraintMap = new Dictionary<string, List<Constraint>>();
         // Only direct constraint children of the root element are read.
         XmlNodeList constraintElements = xmlDoc.DocumentElement.SelectNodes("./constraint");
         foreach(XmlElement constraintElement in constraintElements) {
            LoadConstraint(constraintElement);
         }
      }

      /// <summary>
      /// Appends the constraint to the list for its target, creating that list on first sight;
      /// targets A, B, A give {A: [c1, c3], B: [c2]}. Reading Target throws
      /// InvalidConstraintMetadata when the target tag is missing and otherwise is never null, so
      /// it can serve as a dictionary key.
      /// </summary>
      void LoadConstraint(XmlElement constraint) {
         Constraint constraintImpl = new ConstraintImpl(constraint);
         string key = constraintImpl.Target;
         List<Constraint> mapValue = null;
         if(!_constraintMap.ContainsKey(key)) {
            mapValue = new List<Constraint>();
            _constraintMap.Add(key, mapValue);
         } 
         else {
            mapValue = _constraintMap[key];
         }
         mapValue.Add(constraintImpl);
      }

      /// <summary>
      /// Load Properties Metadata
      /// </summary>
      void LoadPropertiesMetadata() {      
         XmlDocument xmlPMDoc = ResourceUtils.LoadXmlResource(METADATA_RES_NAMESPACE, 
                                               "properties");
         // Each propertyMapping child becomes a PropertyMappingImpl that reads its fields from the
         // node on demand.
         XmlNodeList propertyMappingElements =  xmlPMDoc.DocumentElement.SelectNodes("./propertyMapping");
         List<PropertyMapping> propertyMappingList = new List<PropertyMapping>(propertyMappingElements.Count);
         foreach(XmlNode propertyMappingElement in propertyMappingElements) {
            propertyMappingList.Add(new PropertyMappingImpl(propertyMappingElement));
         }
         _propertyMappings = new ImmutableList<PropertyMapping>(propertyMappingList);
      }

      /// <summary>
      /// Load Types Metadata
      /// </summary>
      void LoadTypesMetadata() {      
         XmlDocument xmlPTMDoc = ResourceUtils.LoadXmlResource(METADATA_RES_NAMESPACE, 
                                            "types");
         // Same pattern as the property mappings, over the typeMapping children of the types
         // resource.
         XmlNodeList typeMappingElements =  xmlPTMDoc.DocumentElement.SelectNodes("./typeMapping");
         List<TypeMapping> typeMappingList = new List<TypeMapping>(typeMappingElements.Count);
         foreach(XmlNode typeMappingElement in typeMappingElements) {
            typeMappingList.Add(new TypeMappingImpl(typeMappingElement));
         }
         _typeMappings = new ImmutableList<TypeMapping>(typeMappingList);
      }

      /// <summary>
      /// Load TypeRelations Metadata
      /// </summary>
      void LoadTypeRelationsMetadata() {      
         XmlDocument xmlRLDoc = ResourceUtils.LoadXmlResource(METADATA_RES_NAMESPACE, 
                                            "relationships");
         // Same pattern again, over the typeRelationship children of the relationships resource.
         XmlNodeList typeRelationshipElements =  xmlRLDoc.DocumentElement.SelectNodes("./typeRelationship");
         List<TypeRelationship> typeRelationshipMappingList = new List<TypeRelationship>(typeRelationshipElements.Count);
         foreach(XmlNode typeRLMappingElement in typeRelationshipElements){
            typeRelationshipMappingList.Add(new TypeRelationshipImpl(typeRLMappingElement));
         }
         _typeRelationships = new ImmutableList<TypeRelationship>(typeRelationshipMappingList);
      }

      /// <summary>
      /// Null or the literal "Object" means every target: all lists are concatenated in dictionary
      /// enumeration order, which Dictionary does not guarantee. An unknown target yields a fresh
      /// empty list rather than null.
      /// </summary>
      public ReadOnlyList<Constraint> ConstraintsFor(string target) {
         if(_constraintMap == null) {
            LoadConstraintsMetadata();
         }
         if(target == null || target == "Object") {
            List<Constraint> rt = new List<Constraint>();
            foreach(List<Constraint> list in _constraintMap.Values) {
               rt.AddRange(list);
            }
            return new ImmutableList<Constraint>(rt);
         }
         else if(!_constraintMap.ContainsKey(target)) {
            return new ImmutableList<Constraint>(new List<Constraint>(0));
         }
         else {
            return new ImmutableList<Constraint>(_constraintMap[target]);
         }
      }

      /// <summary>
      /// Loaded on first read; later reads return the same immutable list.
      /// </summary>
      public VirtualInfrastructure.Utils.ReadOnlyList<PropertyMapping> PropertyMappings {
         get {
            if(_propertyMappings == null) {
               LoadPropertiesMetadata();
            }
            return _propertyMappings;
         }
      }

      public VirtualInfrastructure.Utils.ReadOnlyList<TypeMapping> TypeMappings {
         get {
            if(_typeMappings == null) {
               LoadTypesMetadata();
            }
            return _typeMappings;
         }
      }

      public VirtualInfrastructure.Utils.ReadOnlyList<TypeRelationship> TypeRelationships {
         get {
            if(_typeRelationships == null) {
               LoadTypeRelationsMetadata();
            }
            return _typeRelationships;
         }
      }
   }
}
