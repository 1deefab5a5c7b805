using VirtualInfrastructure;
using VirtualInfrastructure.Utils;

namespace EvteTo.VimServices.Query
{
   /// <summary>
   /// An input parameter of a constraint.
   /// </summary>
   public interface ParameterSpec
   {
      string Key { get; }
      string Type { get; }
      [Optional]
      string Role { get; }
      
      // Only specified when Type performs a lookup and it is a MO type.
      [Optional]
      PropertyMapping PropertyMapping { get; }

      //When Type is NOT boolean, all value types are allowed and this is not specified.
      ReadOnlyList<ValueSpec> Value { get; }
   }
}
