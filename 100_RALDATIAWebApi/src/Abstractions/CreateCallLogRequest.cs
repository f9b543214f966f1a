/*
 * Request model describing a new call log: starting status, credentials, caller name, target,
 * provider, mode, recording settings and message. CallLogsManager.CreateCallLog copies each of
 * these ten fields one-to-one into a CallCreateDto.
 */
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace RALDATIA.WebApi.Abstractions
{
    public class CreateCallLogRequest
    {
        public CallStatus Status { get; set; }

        public Guid? CredentialsId { get; set; }

        public string? CallerDisplayName { get; set; }

        public CallTargetType TargetType { get; set; }

        public Guid? TargetId { get; set; }

        public CallProvider Provider { get; set; }

        public CallMode Mode { get; set; }

        public bool AutomaticRecording { get; set; }

        public CallRecordingMode RecordingMode { get; set; }

        public string? Message { get; set; }
    }
}
