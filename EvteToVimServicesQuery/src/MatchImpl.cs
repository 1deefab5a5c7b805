/*
 * Represents one query match as an XML node, built either from a parsed node or from raw XML text.
 * The text form is parsed only when Content is first read, and the string is then dropped. MoId
 * and MoType read attributes of that node.
 */
namespace EvteTo.VimServices.Query  {
   internal class MatchImpl: Match {
      private System.Xml.XmlNode _item;
      private string _itemXml;

      internal MatchImpl(System.Xml.XmlNode item) {
         _item = item;
      }

      internal MatchImpl(string xml) {
         _itemXml = xml; 
      }      

      public string MoId {
         get {                       
            // If the node has no id attribute, the indexer returns null and this line throws
            // NullReferenceException.
            return Content.Attributes["id"].Value;
         }
      }
      public string MoType {
         get {
               return Content.Attributes["type"].Value;
            }            
      }
      public System.Xml.XmlNode Content {
         get{
            if(_item == null) {
               //this is to avoid parsing the item unless there is a request for it.
               System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
               doc.LoadXml(_itemXml);
               _item = doc.DocumentElement;
               _itemXml = null;                           
            }                        
            return _item;
         }
      }
   }
}
