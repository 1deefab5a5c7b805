/*
 * Yields query hits in batches capped by a requested maximum.
 */
namespace EvteTo.VimServices.Query
{
   public interface ResultSet
   {
      MatchedResults GetMatches(int max);
   }
}
