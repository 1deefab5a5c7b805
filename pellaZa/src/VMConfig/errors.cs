using pellaZa.Common;

namespace pellaZa.VMConfig
{
    internal static class Errors
    {
        /// <summary>
        /// Each helper fills a resource format string; argument order must match that string's
        /// placeholders.
        /// </summary>
        public static string ErrorNoSuchDatastore(string name)
        {
            return string.Format(PluginResource.CreateVM_Model_Error_NoSuchDatastore, name);
        }

        /// <summary>
        /// Name and location error messages
        /// </summary>
        /// <param name="maxLength">Maximum length of the VM name.</param>
        /// <returns>Returns error message</returns>
        public static string NameTooLong(int maxLength)
        {
            // The limit is formatted with the current culture.
            return string.Format(PluginResource.CreateVM_NameAndLoc_Error_TooLong, maxLength.ToString());
        }

        public static string NameAlreadyExists(string candidateName)
        {
            return string.Format(PluginResource.CreateVM_NameAndLoc_Error_NameExits, candidateName);
        }

        public static string VMLocationError(string subError)
        {
            return string.Format(PluginResource.CreateVM_NameAndLoc_Error_LocationError, subError);
        }

        /// <summary>
        /// Memory configuration error messages
        /// </summary>
        /// <param name="minMB">The minimum memory size in megabytes</param>
        /// <param name="maxMB">The maximum memory size in megabytes</param>
        /// <returns>Returns error message</returns>
        public static string MemoryOutOffRange(long minMB, long maxMB)
        {
            // Minimum goes to placeholder 0 and maximum to placeholder 1.
            return string.Format(PluginResource.CreateVM_Memory_Error_OutOfBounds, minMB, maxMB);
        }

        /// <summary>
        /// New disk error message
        /// </summary>
        public static string DiskNameTooLong(int maxLength)
        {
            return string.Format(PluginResource.CreateVM_NewDisk_Error_NameTooLong, maxLength.ToString());
        }

        public static string DiskDatastoreError(string subError)
        {
            return string.Format(PluginResource.CreateVM_NewDisk_Error_LocationError, subError);
        }

        /// <summary>
        /// Disk configuration validation error messages
        /// </summary>
        /// <param name="required">Required disk space in bytes</param>
        /// <param name="available">Available disk space in bytes</param>
        /// <param name="datastoreName">Datastore name where VM will be created</param>
        public static string DiskFixedDiskTooLarge(long required, long available, string datastoreName)
        {
            // Sizes are in bytes and pass through Format.Storage; placeholder order is required
            // size, datastore name, then available size.
            return string.Format(PluginResource.CreateVM_NewDisk_Error_FixedDiskTooLarge,
                                 Format.Storage(required, 2, null, null, "B", 1024),
                                 datastoreName,
                                 Format.Storage(available, 2, null, null, "B", 1024));
        }

        public static string DiskFixedDiskTooLargeWarning(long required, long available, string datastoreName)
        {
            // Same arguments as DiskFixedDiskTooLarge but uses the edit-VM message.
            return string.Format(PluginResource.EditVM_NewDisk_Error_FixedDiskTooLarge,
                                 Format.Storage(required, 2, null, null, "B", 1024),
                                 datastoreName,
                                 Format.Storage(available, 2, null, null, "B", 1024));
        }

        public static string DiskDynamicOvercommit(long required, long available, string datastoreName)
        {
            return string.Format(PluginResource.CreateVM_NewDisk_Error_DynamicDiskOvercommit,
                                 Format.Storage(required, 2, null, null, "B", 1024),
                                 datastoreName,
                                 Format.Storage(available, 2, null, null, "B", 1024));
        }

        public static string OSImageError(string subError)
        {
            return string.Format(PluginResource.CreateVM_OSInstall_Error_LocationError, subError);
        }
    }
}
