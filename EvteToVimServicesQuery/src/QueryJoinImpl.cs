/*
 * Exposes one queryJoin XML element as a QueryJoin. Each property re-reads its child tag on
 * access. All four tags are optional, so an absent tag yields null and none of them throws
 * InvalidConstraintMetadata.
 */
using System;
using System.Xml;

namespace EvteTo.VimServices.Query
{
   /// <summary>
   /// Summary description for QueryJoinImpl.
   /// </summary>
   internal class QueryJoinImpl : QueryJoin
   {
      const string JOINID_TAG = "id";
      const string TYPE_TAG = "type";
      const string RELATIONSHIP_TAG = "relationship";
      const string EXPR_TAG = "expr";

      private XmlElement _xml;

      internal QueryJoinImpl(XmlElement xml) {
         _xml = xml;
      }

      [VirtualInfrastructure.OptionalAttribute]
      public string Id {
         get { return Utils.ValueForTagInNode (_xml, JOINID_TAG, true); }
      }
      [VirtualInfrastructure.OptionalAttribute]
      public string Type {
         get { return Utils.ValueForTagInNode (_xml, TYPE_TAG, true); }
      }
      [VirtualInfrastructure.OptionalAttribute]
      public string RelationshipKey {
         get { return Utils.ValueForTagInNode (_xml, RELATIONSHIP_TAG, true); }
      }
      [VirtualInfrastructure.OptionalAttribute]
      public string Expression {
         // Returned as raw inner text, with no LanguageId attached, unlike the expression arrays
         // of the mapping classes.
         get { return Utils.ValueForTagInNode (_xml, EXPR_TAG, true); }
      }
   }
}
