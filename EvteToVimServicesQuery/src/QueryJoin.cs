/*
 * One join between a target and related objects, each part optional: id, type, relationship key
 * and expression.
 */
using VirtualInfrastructure;

namespace EvteTo.VimServices.Query
{
   public interface QueryJoin
   {
      [Optional]
      string Id { get; }
      [Optional]
      string Type { get; }
      [Optional]
      string RelationshipKey { get; }
      [Optional]
      string Expression { get; }
   }
}
