/*
 * A labelled value with its literal text for each query language.
 */
using System.Collections.Generic;

namespace EvteTo.VimServices.Query
{
   using L2LMap = KeyValuePair<LanguageId, string>[];

   public interface ValueSpec
   {
      string Label { get; }
      L2LMap Literals { get; }
   }
}
