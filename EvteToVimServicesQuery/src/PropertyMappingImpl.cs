/*
 * Exposes one propertyMapping XML node as a PropertyMapping, reading each field from the node on
 * every access rather than caching it. Name falls back to Path, and Title is resolved through the
 * Strings resource. Misc attributes are rebuilt into a fresh map on each call, and query
 * expressions are sorted by language through Utils.
 */
namespace EvteTo.VimServices.Query {
   using System;
   using System.Xml;
   using VirtualInfrastructure.Utils;

   /// <summary>
   /// Properties Query Mappings
   /// </summary>
   internal class PropertyMappingImpl: PropertyMapping {

      //Elements
      const string PROVIDER_TAG    = "provider";
      const string PATH_TAG        = "path";
      const string NAME_TAG        = "name";
      const string PROPTITLE_TAG   = "title";
      const string PM_QUERY_EXPRESSION_TAG  = "expr";
        
      static ReadOnlyMap<string,string> sEmptyReadonlyStringMap = new Map<string,string>();

      private XmlNode _xml;

      internal PropertyMappingImpl(XmlNode xml) {
         _xml = xml;
      }

      public string ProviderType { 
         get { return Utils.ValueForTagInNode(_xml, PROVIDER_TAG, false); } 
      }

      public string Path { 
         get { 
            // The flag passed is the optional flag, so a missing path returns null instead of
            // throwing.
            bool required = true;
            return Utils.ValueForTagInNode(_xml, PATH_TAG,required); 
         } 
      }

      /// <summary>
      /// Uses the name tag when present and otherwise Path, so a node with path "a.b" and no name
      /// gives "a.b"; with neither tag the result is null.
      /// </summary>
      public string Name { 
         get {             
            string val = Utils.ValueForTagInNode(_xml, NAME_TAG, true);
            if(val == null) { 
               val = Path;
            }    
            return val;
         } 
      }

      public string Title { 
         get { 
            // Title is required; its text is a resource key, and a key absent from the resources
            // gives null.
            string title = Utils.ValueForTagInNode(_xml,PROPTITLE_TAG, false);
            return Resources.GetMetadataString(title);
         } 
      }

      /// <summary>
      /// Each child element of miscAttributes becomes an entry keyed by its element name, with its
      /// inner text as the value; no children returns the shared empty map.
      /// </summary>
      public ReadOnlyMap<string,string> MiscAttributes { 
         get { 
            XmlNodeList nodeList = _xml.SelectNodes("./miscAttributes/*");
            if(nodeList == null || nodeList.Count == 0) {
	            return sEmptyReadonlyStringMap;
            }
            Map<string,string> miscAttribMap = new Map<string,string>(nodeList.Count);
            foreach(XmlNode node in nodeList) {
               miscAttribMap[node.Name] = node.InnerText;
            }
            return miscAttribMap;
         }
      }      

      public System.Collections.Generic.KeyValuePair<LanguageId, string> [] QueryExpressions {
         get {
            return Utils.ExtractLanguageSpecificValues(_xml, PM_QUERY_EXPRESSION_TAG);
         }
      }
   }
}
