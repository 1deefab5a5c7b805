/*
 * Exposes a value choice read from an XML node; Label resolves the label tag through the metadata
 * string resources and Literals gathers the per-language literal tags, both recomputed on each
 * access.
 */
using System.Collections.Generic;
using System.Xml;
namespace EvteTo.VimServices.Query
{
   using L2LMap = KeyValuePair<LanguageId, string>[];
   internal class ValueSpecImpl : ValueSpec
   {
      private XmlNode _valueSpec;

      internal ValueSpecImpl(XmlNode value)
      {
         _valueSpec = value;
      }

      public string Label
      {
         get {
            string key = Utils.ValueForTagInNode(_valueSpec, "label", false);
            return Resources.GetMetadataString(key);
         }
      }

      public L2LMap Literals
      {
         get { return Utils.ExtractLanguageSpecificValues(_valueSpec, "literal"); }
      }
   }
}
