/*
 * Exposes one typeMapping XML node as a TypeMapping, reading its fields on every access. Type and
 * Title are required and throw InvalidConstraintMetadata when missing; the text of Title is a
 * resource key.
 */
namespace EvteTo.VimServices.Query {

   using System;
   using System.Xml;
   using VirtualInfrastructure.Utils;

   /// <summary>
   /// Type Query Mappings
   /// </summary>
   internal class TypeMappingImpl: TypeMapping {

      //Elements  
      const string TYPE_TAG             = "type";
      const string ALIAS_TAG            = "alias";
      const string TITLE_TAG            = "title";    
      const string TM_QUERY_EXPRESSION_TAG = "expr";

      private XmlNode _xml;

      internal TypeMappingImpl(XmlNode xml){
         _xml = xml;
      }

      public string Type { 
         get { return Utils.ValueForTagInNode(_xml, TYPE_TAG, false); } 
      }

      /// <summary>
      /// Falls back to Type when no alias tag exists, so a node with type X and no alias gives X.
      /// </summary>
      public string Alias { 
         get { 
            string val = Utils.ValueForTagInNode(_xml,ALIAS_TAG, true);
            if(val == null) {
               val = Type;
            }
            return val;
         } 
      }

      public string Title { 
         get {            
            string title = Utils.ValueForTagInNode(_xml,TITLE_TAG, false);
            return Resources.GetMetadataString(title);
         } 
      }

      public System.Collections.Generic.KeyValuePair<LanguageId, string> [] QueryExpressions {
        get {
           return Utils.ExtractLanguageSpecificValues(_xml, TM_QUERY_EXPRESSION_TAG);
        }
      }
   }
}
