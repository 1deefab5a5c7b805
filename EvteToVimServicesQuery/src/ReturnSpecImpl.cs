/*
 * Exposes a return field read from an XML element; each property reads its child tag value through
 * Utils on every access, nothing cached.
 */
using System.Xml;
namespace EvteTo.VimServices.Query
{
   internal class ReturnSpecImpl : ReturnSpec
   {
      private XmlElement _returnField;

      internal ReturnSpecImpl(XmlElement returnField)
      {
         _returnField = returnField;
      }

      public string ProviderId
      {
         get { return Utils.ValueForTagInNode(_returnField, "providerId", false); }
      }

      public string Name
      {
         get { return Utils.ValueForTagInNode(_returnField, "name", false); }
      }
   }
}
