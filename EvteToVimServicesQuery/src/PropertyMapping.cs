/*
 * Describes a mapped property of a provider type: name, path, title, extra attributes and its
 * query expression per language.
 */
using System.Collections.Generic;
using VirtualInfrastructure.Utils;

namespace EvteTo.VimServices.Query
{
   using L2LMap = KeyValuePair<LanguageId, string>[];
   using Map = ReadOnlyMap<string, string>;
   public interface PropertyMapping
   {
      string ProviderType { get; }
      string Name { get; }
      string Path { get; }
      string Title { get; }
      Map MiscAttributes { get; }
      L2LMap QueryExpressions { get; }
   }
}
