using System;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models.CallLogs
{
    /// <summary>
    /// Read-side twin of CallLogsSettingsDto that adds StorageFolderName for display; keep the
    /// shared properties in step with that class.
    /// </summary>
    public class CallLogsSettingsViewDto
    {
        public CallRecordingStorageType StorageType { get; set; }
        public CallRecordingStorageProviderType StorageProviderType { get; set; }
        /// <summary>
        /// Nullable, so a view can be returned when no provider credentials are set.
        /// </summary>
        public Guid? StorageProviderCredentials { get; set; }
        /// <summary>
        /// Folder Identifier that will be used to save Call recordings.
        /// IMPORTANT: Meaning of Identifier of the Storage depends on the type of the Storage. e.g. it could be the path, the id of entity that used, e.t.c.
        /// </summary>
        public string StorageFolder { get; set; }
        /// <summary>
        /// Title/Name of the <see cref="CallLogsSettingsViewDto.StorageFolder"/>.
        /// </summary>
        public string StorageFolderName { get; set; }
    }
}
