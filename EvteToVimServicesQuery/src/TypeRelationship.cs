/*
 * Describes a relationship on a type: its id, property name, inverse relationship and per-language
 * query expressions.
 */
using System.Collections.Generic;

namespace EvteTo.VimServices.Query
{
   using L2LMap = KeyValuePair<LanguageId, string>[];

   public interface TypeRelationship
   {
      string Id { get; }
      string Type { get; }
      string PropertyName { get; }
      string InverseRelationship { get; }
      L2LMap QueryExpressions { get; }
   }
}
