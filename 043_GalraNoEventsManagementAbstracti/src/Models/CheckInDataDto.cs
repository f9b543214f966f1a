/*
 * Check-in request extending CheckInOutDataDto with check-in-only options: registration-only and
 * notification flags, card id, solution setting, approval flag and a string asset map.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class CheckInDataDto : CheckInOutDataDto
{
    public bool RegistrationOnly { get; set; }

    public bool SendNotification { get; set; }

    public string CardId { get; set; }

    public Guid? SolutionSettingId { get; set; }

    public bool ApprovalRequired { get; set; }

    public IDictionary<string, string> Assets { get; set; }
}
