// Stand-in for the host client's runtime library (VirtualInfrastructure): the display texts of an enum's values.
using System;
using VirtualInfrastructure.Utils;

namespace VirtualInfrastructure
{
   /// <summary>
   /// The values of an enum with their texts, looked up under prefix + server name (e.g. "FaultTolerance.State.running").
   /// The host's localized catalog is not here, so a value's text is its server name.
   /// </summary>
   public class EnumList
   {
      private readonly Type _enumType;
      private readonly string _prefix;

      public EnumList(Type enumType, string prefix)
      {
         _enumType = enumType;
         _prefix = prefix;
      }

      /// <summary>The text of a value of the list's enum type.</summary>
      public string Val(object value)
      {
         if (value == null || value.GetType() != _enumType)
         {
            throw new ArgumentException("Not a value of " + _enumType.Name + ": " + value + " (" + _prefix + ")");
         }
         return TypeOps.ServerGivenEnumName(value);
      }
   }
}
