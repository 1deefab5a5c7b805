/*
 * Exposes one typeRelationship XML node as a TypeRelationship, reading each field anew on access.
 * Id, PropertyName and InverseRelationship are required and throw InvalidConstraintMetadata when
 * missing, whereas a missing Type gives null. Query expressions come back as pairs of LanguageId
 * and text, one per expr child.
 */
namespace EvteTo.VimServices.Query {

   using System;
   using System.Xml;
   using VirtualInfrastructure.Utils;

   /// <summary>
   /// Type Relationship Query Mapping
   /// </summary>
   internal class TypeRelationshipImpl: TypeRelationship {

      //Elements
      const string TYPE_RELATIONSHIP_ID_TAG = "id";
      const string TYPE_TAG                 = "type";
      const string PROPERTY_NAME_TAG        = "propertyName";
      const string INVERSE_RELATION_TAG     = "inverse";
      const string TR_QUERY_EXPRESSION_TAG  = "expr";

      private XmlNode _xml;

      internal TypeRelationshipImpl(XmlNode xml) {
         _xml = xml;
      }

      public string Id {
         get { return Utils.ValueForTagInNode(_xml, TYPE_RELATIONSHIP_ID_TAG, false); }
      }

      /// <summary>
      /// The only optional field here: a missing tag returns null instead of throwing.
      /// </summary>
      public string Type {
         get { return Utils.ValueForTagInNode(_xml, TYPE_TAG, true); }
      }

      public string PropertyName {
         get { return Utils.ValueForTagInNode(_xml, PROPERTY_NAME_TAG, false); }
      }

      public string InverseRelationship {
         get { return Utils.ValueForTagInNode(_xml, INVERSE_RELATION_TAG, false); }
      }

      public System.Collections.Generic.KeyValuePair<LanguageId, string> [] QueryExpressions {
         get {
            return Utils.ExtractLanguageSpecificValues(_xml, TR_QUERY_EXPRESSION_TAG);
         }
      }
   }
}
