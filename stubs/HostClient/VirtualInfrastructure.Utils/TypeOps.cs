// Stand-in for the host client's utility library (VirtualInfrastructure.Utils): enum values and data-object
// properties by the names the server gives them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace VirtualInfrastructure.Utils
{
   public static class TypeOps
   {
      /// <summary>The server's name of an enum value: its FilteredAs name where it has one, else its own name.</summary>
      public static string ServerGivenEnumName(object value)
      {
         if (value == null)
         {
            return null;
         }
         FieldInfo field = value.GetType().GetField(value.ToString(), BindingFlags.Public | BindingFlags.Static);
         FilteredAsAttribute wire = field == null ? null : (FilteredAsAttribute)Attribute.GetCustomAttribute(field, typeof(FilteredAsAttribute));
         return wire != null ? wire.Name : value.ToString();
      }

      /// <summary>The value of the enum type that the server names so, or null when it has none.</summary>
      public static object ValueForServiceGivenEnumName(Type enumType, string name)
      {
         foreach (object value in Enum.GetValues(enumType))
         {
            if (ServerGivenEnumName(value) == name)
            {
               return value;
            }
         }
         return null;
      }

      /// <summary>The property of the type the server names so: by its FilteredAs name, else by its own name in any case.</summary>
      internal static PropertyInfo PropertyByWireName(Type type, string name)
      {
         PropertyInfo byName = null;
         foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
         {
            if (p.GetIndexParameters().Length > 0)
            {
               continue;
            }
            FilteredAsAttribute wire = (FilteredAsAttribute)Attribute.GetCustomAttribute(p, typeof(FilteredAsAttribute));
            if (wire != null && wire.Name == name)
            {
               return p;
            }
            if (wire == null && string.Equals(p.Name, name, StringComparison.OrdinalIgnoreCase))
            {
               byName = p;
            }
         }
         return byName;
      }
   }

   public static class PropertyOps
   {
      /// <summary>
      /// Follows a dotted server path ("vm.name") from the object and returns the value at each step
      /// (e.vm, e.vm.name); throws ArgumentException for a member the types do not have.
      /// </summary>
      public static object[] ValuesByServerGivenPropertyName(object obj, string path)
      {
         List<object> values = new List<object>();
         object current = obj;
         foreach (string member in path.Split('.'))
         {
            if (current == null)
            {
               throw new ArgumentException("No value before " + member + " in " + path);
            }
            current = Member(current.GetType(), member, path).GetValue(current, null);
            values.Add(current);
         }
         return values.ToArray();
      }

      /// <summary>The property a dotted server path ends at, followed through the declared property types.</summary>
      public static PropertyInfo PropertyByServerGivenName(Type type, string path)
      {
         PropertyInfo property = null;
         foreach (string member in path.Split('.'))
         {
            property = Member(property == null ? type : property.PropertyType, member, path);
         }
         return property;
      }

      private static PropertyInfo Member(Type type, string member, string path)
      {
         PropertyInfo p = TypeOps.PropertyByWireName(type, member);
         if (p == null)
         {
            throw new ArgumentException(type.Name + " has no property " + member + " (" + path + ")");
         }
         return p;
      }
   }
}
