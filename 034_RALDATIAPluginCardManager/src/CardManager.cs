/*
 * Checks a card for an event and, if the device has a Salto credentials variable set, reassigns
 * the card's Salto group to the event's visit type for a time window built from the event. The
 * window is converted from UTC to Central European time, then widened in a way that depends on who
 * created the event. A reassignment error comes back as a failed result rather than an exception.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Integrations.Salto;
using NLog;

namespace RALDATIA.Plugin.CardManager;

public class CardManager (IDeviceInfoProvider deviceInfoProvider, Lazy<ISaltoManager> saltoManager)
{
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public async Task<CardVerificationResult> CardVerification(string cardId, EventDto eventDto, CancellationToken cancellationToken)
    {
        var saltoCredentialsId = deviceInfoProvider.TryGetDeviceVariableValueAsGuid("salto_credentials_id");
        // An empty Guid means no credentials are configured, so verification succeeds without
        // calling Salto.
        if (saltoCredentialsId != Guid.Empty)
        {
            if(string.IsNullOrEmpty(eventDto.VisitType?.ShortName))
                return CardVerificationResult.Failed("Visit type short name is empty.");
            try
            {
                var ceTime = TimeZoneInfo.FindSystemTimeZoneById("Central European Standard Time");
                // EventStart is treated as UTC whatever its original Kind.
                var eventStartTime = DateTime.SpecifyKind(eventDto.EventStart, DateTimeKind.Utc);
                var entryTime = TimeZoneInfo.ConvertTimeFromUtc(eventStartTime, ceTime);
                var eventEndTime = DateTime.SpecifyKind(eventDto.EventEnd, DateTimeKind.Utc);
                var exitTime = TimeZoneInfo.ConvertTimeFromUtc(eventEndTime, ceTime);

                // For events this device created, access runs until 23:59:59 of the exit day, e.g.
                // a 14:30 exit becomes 23:59:59 that date.
                if (eventDto.CreatedBy == deviceInfoProvider.DeviceId)
                {
                    exitTime = exitTime.Date.AddDays(1).AddSeconds(-1);
                }
                else
                {
                    // Other events get a two-hour margin on each side, so 10:00–12:00 becomes
                    // 08:00–14:00.
                    entryTime = entryTime.AddHours(-2);
                    exitTime = exitTime.AddHours(2);
                }

                // The Lazy Salto manager is first created here, only when a reassignment is
                // needed.
                await saltoManager.Value.ReAssignGroup(cardId, eventDto.VisitType.ShortName, entryTime, exitTime, cancellationToken);
            }
            catch (InvalidOperationException e)
            {
                var errMessage = "Error reassign user groups in salto. Message:" + e.Message;
                _logger.Error(e, errMessage);
                return CardVerificationResult.Failed(errMessage);
            }
        }
        return CardVerificationResult.Success;
    }
}
