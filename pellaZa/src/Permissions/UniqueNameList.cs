using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using VirtualInfrastructure.Utils;

namespace pellaZa.Permissions
{
   /// <summary>
   /// A collection of names which ensures that there are no duplicate names, but removes the burden
   /// of verifying that a name does not exist from the caller. Any name which is added to this set which
   /// already exists in the set will be ignored. For use in multiple choice string properties in virtual
   /// infrastructure client plugins.
   /// </summary>
   public class UniqueNameList
   {
      #region private

      private static readonly Regex SEMICOLON_DELIM_REGEX = new Regex(@"\s*;\s*", RegexOptions.Compiled);
      private List<string> _nameList = new List<string>();
      private Set<string> _nameLookup = new Set<string>();

      #endregion

      /// <summary>
      /// Ctor which parses out a string of semi-colon delimited names.
      /// </summary>
      /// <param name="names">A semi-colon delimited list of names to be stored in the collection. Whitespace
      /// before and after the semicolons will be ignored.</param>
      public UniqueNameList(string names)
      {
         // The input is trimmed before splitting so outer whitespace yields no empty leading or
         // trailing names; a null string throws.
         string[] namesSplit = SEMICOLON_DELIM_REGEX.Split(names.Trim());
         
         foreach (string name in namesSplit)
         {
            Add(name);
         }
      }

      /// <summary>
      /// Adds a name to the collection. If the name already exists (case insensitive check) or is null,
      /// or consists entirely of whitespace, the call to add is ignored.
      /// </summary>
      /// <param name="name"></param>
      public void Add(string name)
      {
         if (name == null)
         {
            return;
         }

         name = name.Trim();

         if (name.Length == 0)
         {
            return;
         }

         // The lowercased form is kept only for the duplicate check; the list stores the first
         // spelling seen, e.g. "Foo; foo" keeps "Foo".
         string nameLower = name.ToLower();
      
         if (!_nameLookup.Contains(nameLower))
         {
            _nameLookup.Add(nameLower);
            _nameList.Add(name);
         }
      }

      /// <summary>
      /// Converts the unique name list to an array natural order of adds.
      /// </summary>
      /// <returns></returns>
      public string[] ToArray()
      {
         return _nameList.ToArray();
      }

      /// <summary>
      /// Helper function to convert a semi-colon delimited list to an array
      /// </summary>
      /// <param name="list"></param>
      /// <returns></returns>
      public static string[] ToArray(string list)
      {
         UniqueNameList uniqueList = new UniqueNameList(list);
         return uniqueList.ToArray();
      }

      /// <summary>
      /// Returns a semi-colon delimited string of the names in the list
      /// </summary>
      /// <returns></returns>
      public override string ToString()
      {
         // Joined with "; ", which the constructor's split accepts, so the output parses back to
         // the same names.
         return String.Join("; ", ToArray());
      }
   
      private static bool ContainsName(IList<string> names, string name)
      {
         foreach (string nameInList in names)
         {
            if (String.Equals(name, nameInList, StringComparison.CurrentCultureIgnoreCase))
            {
               return true;
            }
         }

         return false;
      }
   }
}
