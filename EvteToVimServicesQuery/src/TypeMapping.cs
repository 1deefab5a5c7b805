/*
 * Describes a mapped type with its alias, display title and per-language query expressions.
 */
using System.Collections.Generic;

namespace EvteTo.VimServices.Query
{
   using L2LMap = KeyValuePair<LanguageId, string>[];

   public interface TypeMapping
   {
      string Type { get; }
      string Alias { get; }
      string Title { get; }
      L2LMap QueryExpressions { get; }
   }
}
