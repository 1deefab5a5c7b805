using System.Collections.Generic;
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;

namespace EvteTo.VimServices.Query
{
   using L2LMap = KeyValuePair<LanguageId, string>[];

   /// <summary>
   /// Describes a query constraint on a target type: its joins, expressions, parameters and return
   /// fields.
   /// </summary>
   public interface Constraint
   {
      string Id { get; }
      string Target { get; }
      ReadOnlyList<string> Synonyms { get; }
      string PropertyTitle { get; }
      string PropertyDescription { get; }

      // the relationships between target and complete join set
      ReadOnlyList<QueryJoin> QueryJoins { get; }
      // the direct extrinsic predicates on target in terms of complete join set
      L2LMap QueryExpressions { get; }

      //describes the input parameters to the query
      ReadOnlyList<ParameterSpec> ParameterSpec { get; }
      //describes the return fields for the query
      ReadOnlyList<ReturnSpec> ReturnFields { get; }

      /// <summary>
      /// Ids of other constraints treated as the same one.
      /// </summary>
      string[] EquivalentConstraintIds { get; }

   }
}
