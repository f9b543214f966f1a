using System;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models.CallLogs
{
    /// <summary>
    /// Settings that decide where call recordings are stored; the meaning of StorageFolder depends
    /// on StorageType and StorageProviderType together.
    /// </summary>
    public class CallLogsSettingsDto
    {
        public CallRecordingStorageType StorageType { get; set; }
        public CallRecordingStorageProviderType StorageProviderType { get; set; }
        /// <summary>
        /// Nullable, so settings can exist with no provider credentials referenced.
        /// </summary>
        public Guid? StorageProviderCredentials { get; set; }
        /// <summary>
        /// Folder Identifier that will be used to save Call recordings.
        /// IMPORTANT: Meaning of Identifier of the Storage depends on the type of the Storage. e.g. it could be the path, the id of entity that used, e.t.c.
        /// </summary>
        public string StorageFolder { get; set; }
    }
}
