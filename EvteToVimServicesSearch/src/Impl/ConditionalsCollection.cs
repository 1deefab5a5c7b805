/*
 * Groups conditional strings by type alias: each unit carries its alias, a conjoiner and a
 * condition list, and TypeAliases and ConditionalUnits expose the dictionary's keys and values
 * under domain names.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using VirtualInfrastructure;

namespace EvteTo.VimServices.Search.Impl {
   /// <summary>
   /// See documentation of the caller method.
   /// </summary>
   [SuppressMessage("Microsoft.Design", "CA1010")]
   internal class ConditionalsCollection : Dictionary<string, TypeSpecificConditionalsUnit> {
      public ConditionalsCollection(int capacity) : base(capacity) {}

      /// <summary>
      /// Keys and Values are live views, so they reflect entries added later.
      /// </summary>
      public ICollection<string> TypeAliases {
         get { return Keys; }
      }

      public ICollection<TypeSpecificConditionalsUnit>
         ConditionalUnits {
         get { return Values; }
      }
   }

   internal class TypeSpecificConditionalsUnit {
      public string TypeAlias;
      public ConstraintConjoiner Conjoiner;
      public List<string> Conditionals = new List<string>(4);
   }
} // namespace
