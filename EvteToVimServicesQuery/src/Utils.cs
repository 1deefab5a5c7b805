/*
 * Shared helpers for reading metadata XML and for classifying web responses. ValueForTagInNode and
 * ExtractLanguageSpecificValues underlie every mapping class, and they are where
 * InvalidConstraintMetadata is thrown. The response checks test the HTTP status code and return
 * false for any WebResponse that is not an HttpWebResponse.
 */
namespace EvteTo.VimServices.Query {
   using System.Web;
   using System.Net;
   using System.Xml;
   using System.Collections.Generic;

 internal class Utils {

   /// <summary>
   /// Uses the first child element named tag and returns its inner text; when no such child exists,
   /// optional chooses between returning null and throwing.
   /// </summary>
   internal static string ValueForTagInNode(XmlNode node, string tag, bool optional) {
      XmlNode match = node.SelectSingleNode("./" + tag);
      if(match == null) {
         if(! optional) {
            throw new InvalidConstraintMetadata();
         }
         return null;
      }
      return match.InnerText;
   }

   internal static bool IsNullMatchResponse(WebResponse response) {
      return (response is HttpWebResponse &&
         ((HttpWebResponse)response).StatusCode == HttpStatusCode.NotFound);
   }

   internal static bool IsSessionUnauthorizedResponse(WebResponse response) {
      return (response is HttpWebResponse &&
         ((HttpWebResponse)response).StatusCode == HttpStatusCode.Unauthorized);   
   }

   internal static bool IsOkResponse(WebResponse response) {
      return (response is HttpWebResponse &&
         ((HttpWebResponse)response).StatusCode == HttpStatusCode.OK);
   }

   /// <summary>
   /// Builds one pair per child named tag, in document order. The type attribute maps xquery to
   /// NaiveXQuery, xq to OptimizedXQuery and url to Url, while default, an unknown value or a
   /// missing attribute all give Generic; so &lt;expr type="xq"&gt;q&lt;/expr&gt; gives
   /// (OptimizedXQuery, "q").
   /// </summary>
   internal static System.Collections.Generic.KeyValuePair<LanguageId, string> [] ExtractLanguageSpecificValues(XmlNode specNode, string tag) {
      XmlNodeList nodeList = specNode.SelectNodes("./" + tag);
      if(nodeList == null) {
         throw new InvalidConstraintMetadata();
      }
      System.Collections.Generic.KeyValuePair<LanguageId, string> [] queries = new System.Collections.Generic.KeyValuePair<LanguageId, string> [nodeList.Count];
      for(int i = 0; i < nodeList.Count; i++) {
         XmlNode qNode = nodeList[i];
         // Attributes is null only for non-element nodes, and the child XPath selects only
         // elements.
         XmlAttribute tpAtt = (XmlAttribute)qNode.Attributes["type"];
		   LanguageId language = LanguageId.Generic;
         if(tpAtt != null) {
            switch((string)tpAtt.Value) {
			   case "default":
				  language = LanguageId.Generic;
				  break;
               case "xquery":
                  language = LanguageId.NaiveXQuery;
                  break;
               case "xq":
                  language = LanguageId.OptimizedXQuery;
                  break;
               case "url" :
                  language = LanguageId.Url;
                  break;
			   default:
				  language = LanguageId.Generic;
				  break;
            }
         }
         string q = qNode.InnerText;
         queries[i] = new System.Collections.Generic.KeyValuePair<LanguageId,string>(language,q);
      }
      return queries;
   }   
}
}
