/*
 * Names one return field of a query and its provider id.
 */
namespace EvteTo.VimServices.Query
{
   public interface ReturnSpec
   {
      string ProviderId { get; }
      string Name { get; }
   }
}
