/*
 * Describes one call log row for lists: status and timing, device, caller, target and answerer
 * names, rating, provider, message, recordings and consent details, and it implements IModelWithId
 * through Id. Unlike CallCreateDto, StartDateTime, DeviceId and TargetId are not nullable here, so
 * only EndDateTime and ConsentDate may be absent.
 */
using System;
using GalraNo.Common.Models.Interfaces;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models.CallLogs;

public class CallLogsForListDto : IModelWithId
{
    public Guid Id { get; set; }
    public CallStatus Status { get; set; }
    public DateTime StartDateTime { get; set; }
    public DateTime? EndDateTime { get; set; }
    public Guid DeviceId { get; set; }
    public string DeviceName { get; set; }
    public string CallerDisplayName { get; set; }
    public string TargetDisplayName { get; set; }
    public CallTargetType TargetType { get; set; }
    public Guid TargetId { get; set; }
    public string AnsweredByDisplayName { get; set; }
    public int Duration { get; set; }
    public int Rating { get; set; }
    public CallProvider Provider { get; set; }
    public string Message { get; set; }
    public bool HasRecordings { get; set; }
    public CallRecordingInCallListDto[] Recordings { get; set; }
    public int WaitTime { get; set; }
    public int HandleTime { get; set; }
    public int TotalDuration { get; set; }
    public bool ConsentStatus { get; set; }
    public DateTime? ConsentDate { get; set; }
    public string AgentSummary { get; set; }
}
