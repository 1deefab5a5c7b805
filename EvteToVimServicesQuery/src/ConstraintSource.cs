/*
 * Supplies the query metadata for a target: its constraints, plus the property, type and
 * relationship mappings held by the source.
 */
using VirtualInfrastructure;
using VirtualInfrastructure.Utils;

namespace EvteTo.VimServices.Query
{
   public interface ConstraintSource
   {
      ReadOnlyList<Constraint> ConstraintsFor(string target);
      ReadOnlyList<PropertyMapping> PropertyMappings { get; }
      ReadOnlyList<TypeMapping> TypeMappings { get; }
      ReadOnlyList<TypeRelationship> TypeRelationships { get; }
   }
}
