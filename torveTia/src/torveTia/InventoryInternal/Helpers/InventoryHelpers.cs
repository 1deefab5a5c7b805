/*
 * Static helpers for comparing property values and for reading an entity's parent out of a
 * property list.
 */
using System;
using VirtualInfrastructure;

using VmomiSupport;
using MetaTypes = VmomiSupport.MetaTypes;

using VIM            = Dorsalix;

namespace torveTia.InventoryInternal.Helpers
{
   internal class InventoryHelpers
   {
      /// <summary>
      /// True when both are the same reference, including both null; a null x with a non-null y
      /// gives false.
      /// </summary>
      internal static bool
      DeepEquals(IValueEssential x, IValueEssential y)
      {
         return (Object.ReferenceEquals(x, y) ||
                 (x != null && x.IsEquivalent(y)));
      }

      internal static Vmomi.ManagedEntity
      FindParent(ManagedObject  entity, Vmomi.DynamicPropertyArray props)
      {
         // Returns the value of the first Parent entry, or null when the list has none.
         foreach (Vmomi.DynamicProperty prop in props) {
            if (prop.Name == MetaTypes.Vmomi.ManagedEntity.PropertyPath.Parent) {
               return ((Vmomi.ManagedEntity) ((object)prop.Val));
            }
         }
         return (null);
      }
   }
}
