/*
 * Immutable pair of a batch of matches and an optional error; both are stored and returned exactly
 * as passed, null included.
 */
namespace EvteTo.VimServices.Query  {

   using System;
   using System.Collections.Generic;

   internal class MatchedResultsImpl : MatchedResults {

      private IList<Match> _matches;
      private Exception _error;

      internal MatchedResultsImpl(IList<Match> matches, Exception error) {
         _matches = matches;
         _error = error;
      }
      public IList<Match> Matches {
         get {
            return _matches;
         }
      }

      public Exception Error {
         get {
            return _error;
         }
      }
   }
}
