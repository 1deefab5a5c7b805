/*
 * Validates user-entered Windows paths and file names for VM targets, and escapes names for use as
 * file names. VerifyValidPath checks only the form of a path: its length, drive-letter or UNC
 * shape and forbidden characters. The two VerifyValidTarget methods run it first, then ask
 * Hardware whether a local path's drive letter names an accessible datastore or other source. Both
 * character sets are sorted once so that every lookup can use binary search.
 */
using System;
using System.Globalization;
using System.Text;
using VirtualInfrastructure;
using pellaZa.Common.WizardModel;

namespace pellaZa.VMConfig
{
    internal static class WZCommon
    {
        public const int VM_MAX_NAME = 100; // Matches limits of the DB column...
        public const int MAX_PATH = 260;
        public const string VHD_EXT = ".vhd";

        private static readonly char[] INVALID_FILENAME_CHARS;
        private static readonly char[] INVALID_PATH_CHARS;

        /// <summary>
        /// Array.BinarySearch needs sorted input, so both sets are sorted here before any lookup
        /// can run.
        /// </summary>
        static WZCommon()
        {
            INVALID_FILENAME_CHARS = new char[] { '\\', '/', ':', '*', '?', '"', '<', '>', '|' };
            Array.Sort(INVALID_FILENAME_CHARS);

            // Backslash is left out because it separates path parts; file names, checked against
            // the other set, may not contain it.
            INVALID_PATH_CHARS = new char[] { '/', ':', '*', '?', '"', '<', '>', '|' };
            Array.Sort(INVALID_PATH_CHARS);
        }

        public static ModelValidationResult VerifyValidTargetPath(Hardware hw, string path)
        {
            ModelValidationResult pathResult = VerifyValidPath(path);
            if (!pathResult)
            {
                return pathResult;
            }

            // UNC paths skip the datastore lookup. For local paths FindDatastore compares only the
            // first letter, so "C:\vm" passes when a datastore with an empty mode has a name
            // starting with C.
            if (!WZCommon.IsNetworkPath(path) && hw.FindDatastore(path) == null)
            {
                return ModelValidationResult.Error(Errors.ErrorNoSuchDatastore(ExtractDatastoreName(path)));
            }

            return ModelValidationResult.Ok;
        }

        public static ModelValidationResult VerifyValidTargetMountPath(Hardware hw, string path)
        {
            ModelValidationResult pathResult = VerifyValidPath(path);
            if (!pathResult)
            {
                return pathResult;
            }

            // Besides datastores, a mount source may be a CD-ROM whose name starts with the same
            // letter, or any path on drive A or B.
            if (!WZCommon.IsNetworkPath(path) && hw.FindDatastore(path) == null && hw.FindCDRom(path) == null && !IsFloppyPath(path))
            {
                return ModelValidationResult.Error(Errors.ErrorNoSuchDatastore(ExtractDatastoreName(path)));
            }

            return ModelValidationResult.Ok;
        }

        public static ModelValidationResult VerifyValidPath(string path)
        {
            // Paths shorter than three characters are rejected first, which also keeps the reads
            // of path[0] to path[2] below in range.
            if (path.Length < 3)
            {
                return ModelValidationResult.Error(PluginResource.CreateVM_Model_Error_InvalidPath);
            }

            if (WZCommon.IsNetworkPath(path))
            {
                if (HasInvalidPathChars(path))
                {
                    return ModelValidationResult.Error(PluginResource.CreateVM_Model_Error_PathInvalidChars);
                }
            }
            else
            {
                if (IsRelativePath(path))
                {
                    return ModelValidationResult.Error(PluginResource.CreateVM_Model_Error_PathNotAbsolute);
                }
                // A local path must begin with a letter, a colon and a backslash: "C:\vm" passes,
                // while "C:vm" fails here and "1:\vm" fails at the drive check.
                if (path[1] != ':' || path[2] != '\\')
                {
                    return ModelValidationResult.Error(PluginResource.CreateVM_Model_Error_InvalidPath);
                }
                char drive = path[0];
                if (!IsValidDriveLetter(drive))
                {
                    return ModelValidationResult.Error(PluginResource.CreateVM_Model_Error_InvalidPath);
                }
                // The first two characters are skipped so the drive's colon is not counted as a
                // forbidden ':'.
                if (HasInvalidPathChars(path.Substring(2)))
                {
                    return ModelValidationResult.Error(PluginResource.CreateVM_Model_Error_PathInvalidChars);
                }
            }

            return ModelValidationResult.Ok;
        }

        public static bool IsNetworkPath(string path)
        {
            // NOTE: path is an absolute path already
            return path[0] == '\\' && path[1] == '\\';
        }

        private static bool IsRelativePath(string path)
        {
            // A leading dot or a single leading backslash counts as relative; a double backslash
            // is a UNC path, handled before this is called.
            return path[0] == '.' || (path[0] == '\\' && path[1] != '\\');
        }

        private static bool IsValidDriveLetter(char drive)
        {
            return (drive >= 'a' && drive <= 'z') || (drive >= 'A' && drive <= 'Z');
        }

        public static bool HasInvalidFilenameChars(string path)
        {
            foreach (char c in path)
            {
                if (Array.BinarySearch(INVALID_FILENAME_CHARS, c) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        private static string ExtractDatastoreName(string path)
        {
            // The drive part used in error messages, e.g. "D:" for "D:\vm".
            return path.Substring(0, 2);
        }

        private static bool IsFloppyPath(string path)
        {
            char c = Char.ToLowerInvariant(path[0]);
            return c == 'a' || c == 'b';
        }

        private static bool HasInvalidPathChars(string path)
        {
            foreach (char c in path)
            {
                if (Array.BinarySearch(INVALID_PATH_CHARS, c) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        public static string EscapeFileName(string disk)
        {
            StringBuilder builder = new StringBuilder(disk.Length);
            foreach (char c in disk)
            {
                if (Array.BinarySearch(INVALID_FILENAME_CHARS, c) >= 0)
                {
                    // Each forbidden character becomes '%' plus its decimal code, so "a:b" becomes
                    // "a%58b".
                    builder.AppendFormat("%{0}", ((int)c).ToString(CultureInfo.InvariantCulture));
                }
                else
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }
    }
}
