/*
 * Batch of query hits together with any exception raised while reading them.
 */
using System;
using System.Collections.Generic;
using VirtualInfrastructure;

namespace EvteTo.VimServices.Query
{
   public interface MatchedResults
   {
      [Optional]
      IList<Match> Matches { get; }
      [Optional]
      Exception Error { get; }
   }
}
