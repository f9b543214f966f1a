using System;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models.CallLogs
{
    /// <summary>
    /// Object that used to represent call recording for e.g. CallDetails pages
    /// Contains only required information
    /// </summary>
    public sealed class CallRecordingInCallListDto
    {
        /// <summary>
        /// Id of the Call recording. Used to authorize 
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Order of the Recording inside Call
        /// </summary>
        public int Order { get; set; }
        /// <summary>
        /// Type of the Storage that contains Call recording
        /// (Just used to set up correct Icon)
        /// </summary>
        public CallRecordingStorageType StorageType { get; set; }
        /// <summary>
        /// Status of the recording used to setup correct ui look
        /// </summary>
        public CallRecordingStatus Status { get; set; }
    }
}
