/*
 * Carries the fields used to create a call record: status, caller and target, provider and mode,
 * recording settings, device, timestamps and call identifiers. The nullable Guid and DateTime
 * properties let a caller leave an id or a moment unset, while the enum and bool properties always
 * hold a value.
 */
using GalraNo.UserManagement.Domain.Shared.Enums;
using System;

namespace GalraNo.UserManagement.Models.CallLogs;

public sealed class CallCreateDto
{
    public CallStatus Status { get; set; }
    public Guid? CredentialsId { get; set; }
    public string CallerDisplayName { get; set; }
    public CallTargetType TargetType { get; set; }
    public Guid? TargetId { get; set; }
    public CallProvider Provider { get; set; }
    public CallMode Mode { get; set; }
    public bool AutomaticRecording { get; set; }
    public CallRecordingMode RecordingMode { get; set; }
    public string Message { get; set; }
    public Guid? DeviceId { get; set; }
    public DateTime? StartDateTime { get; set; }
    public DateTime? ConnectedDateTime { get; set; }
    public DateTime? EndDateTime { get; set; }
    public Guid? CallId { get; set; }
    public string ExternalCallId { get; set; }

    public string AnsweredByDisplayName { get; set; }
}
