/*
 * Turns call lifecycle events into call-log records stored through ICallLogsClient. CreateCallLog
 * sends a CallCreateDto and returns the Guid it gets from the client. Each later method takes that
 * Guid and sends a CallUpdateStatusDto holding a status plus only the fields that event carries.
 * The class keeps no state and checks no order, so callers decide the sequence of status updates.
 * Each method makes one awaited client call and passes the cancellation token through.
 */
using RALDATIA.WebApi.Abstractions;
using GalraNo.UserManagement.Domain.Shared.Enums;
using GalraNo.UserManagement.Models.CallLogs;
using GalraNo.UserManagement.Models.Clients;

namespace RALDATIA.WebApi.Application.CallLogs
{
    public class CallLogsManager
    {
        private readonly ICallLogsClient _callLogsClient;

        public CallLogsManager(ICallLogsClient callLogsClient)
        {
            _callLogsClient = callLogsClient;
        }

        /// <summary>
        /// The returned id is the key that every status and rating method below needs.
        /// </summary>
        public async Task<Guid> CreateCallLog(CreateCallLogRequest request, CancellationToken cancellationToken)
        {
            var dto = new CallCreateDto
            {
                AutomaticRecording = request.AutomaticRecording,
                CredentialsId = request.CredentialsId,
                CallerDisplayName = request.CallerDisplayName,
                Mode = request.Mode,
                Provider = request.Provider,
                RecordingMode = request.RecordingMode,
                Status = request.Status,
                TargetId = request.TargetId,
                TargetType = request.TargetType,
                Message = request.Message
            };

            return await _callLogsClient.CreateCallLogItem(dto, cancellationToken);
        }

        /// <summary>
        /// Writes the Initiating status and attaches callId, which may be null.
        /// </summary>
        public async Task CallInitiated(Guid id, Guid? callId, CancellationToken cancellationToken)
        {
            var dto = new CallUpdateStatusDto
            {
                Status = CallStatus.Initiating,
                CallId = callId
            };
            await _callLogsClient.UpdateCallLogItem(id, dto, cancellationToken);
        }

        public async Task CallRinging(Guid id, CancellationToken cancellationToken)
        {
            var dto = new CallUpdateStatusDto
            {
                Status = CallStatus.Ringing
            };
            await _callLogsClient.UpdateCallLogItem(id, dto, cancellationToken);
        }

        /// <summary>
        /// Writes the Connected status together with the external call id; a null id is sent as
        /// null.
        /// </summary>
        public async Task CallConnected(Guid id, string? externalCallId, CancellationToken cancellationToken)
        {
            var dto = new CallUpdateStatusDto
            {
                Status = CallStatus.Connected,
                ExternalCallId = externalCallId
            };
            await _callLogsClient.UpdateCallLogItem(id, dto, cancellationToken);
        }

        public async Task CallMissed(Guid id, CancellationToken cancellationToken)
        {
            var dto = new CallUpdateStatusDto
            {
                Status = CallStatus.Missed
            };
            await _callLogsClient.UpdateCallLogItem(id, dto, cancellationToken);
        }

        /// <summary>
        /// Writes Completed along with the display name, which may be null.
        /// </summary>
        public async Task CallCompleted(Guid id, string? displayName, CancellationToken cancellationToken)
        {
            var dto = new CallUpdateStatusDto
            {
                Status = CallStatus.Completed,
                DisplayName = displayName
            };
            await _callLogsClient.UpdateCallLogItem(id, dto, cancellationToken);
        }

        /// <summary>
        /// Unlike the other status methods, the status comes from the caller instead of being
        /// fixed, so any CallStatus value can be written here.
        /// </summary>
        public async Task CallCancelled(Guid id, CallStatus status, CancellationToken cancellationToken)
        {
            var dto = new CallUpdateStatusDto
            {
                Status = status
            };
            await _callLogsClient.UpdateCallLogItem(id, dto, cancellationToken);
        }

        /// <summary>
        /// The code and message go into CallEndReasonCode and CallEndReasonMessage, and either may
        /// be null.
        /// </summary>
        public async Task CallFailed(Guid id, int? callEndReasonCode, string? message, CancellationToken cancellationToken)
        {
            var dto = new CallUpdateStatusDto
            {
                Status = CallStatus.Failed,
                CallEndReasonCode = callEndReasonCode,
                CallEndReasonMessage = message
            };
            await _callLogsClient.UpdateCallLogItem(id, dto, cancellationToken);
        }

        /// <summary>
        /// The rating goes through a separate client call instead of a status DTO, and no range
        /// check is applied here.
        /// </summary>
        public async Task UpdateRating(Guid id, int rating, CancellationToken cancellationToken)
        {
            await _callLogsClient.UpdateCallLogItemRating(id, rating, cancellationToken);
        }
    }
}
