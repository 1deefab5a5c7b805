// Stand-in for the host client's datastore browser UI contract (VpxClientCommon.DatastoreBrowserClient):
// the interface a device wizard asks whether the user may browse datastores and whether a file exists.
using Vmomi.Host;

namespace VpxClientCommon.DatastoreBrowserClient
{
   public interface IDatastoreBrowserUI
   {
      /// <summary>Whether the user holds the privilege to browse datastores.</summary>
      bool BrowsePrivilege { get; }

      /// <summary>Looks up the file at the datastore path with the given queries; false when it is not there.</summary>
      bool CheckFileExists(string path, out DatastoreBrowser.FileInfo info, DatastoreBrowser.QueryArray queries);
   }
}
