/*
 * Looks up metadata display strings in this assembly's Strings resource set; GetString returns
 * null for an unknown key and throws on a null key.
 */
namespace EvteTo.VimServices.Query {
 using System.Reflection;
 using System.Resources;
 using VirtualInfrastructure.Utils;

 public class Resources {

    static string sMetadataBaseName = "EvteTo.VimServices.Query.Impl.Data.Strings"; 
    static ResourceManager sResources = new ResourceManager(sMetadataBaseName, Assembly.GetExecutingAssembly());

    public static string GetMetadataString(string name) {
       return sResources.GetString(name);
    }
 }
}
