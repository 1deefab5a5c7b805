/*
 * One query hit: managed object id and type plus its XML content.
 */
using System.Xml;

namespace EvteTo.VimServices.Query
{
   public interface Match
   {
      string MoId { get; }
      string MoType { get; }

      XmlNode Content { get;}
   }
}
