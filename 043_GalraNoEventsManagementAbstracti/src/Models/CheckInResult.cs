/*
 * Outcome of one check-in: the visitor, event and check-in ids, a CheckedIn flag, and error code
 * and message strings.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class CheckInResult
{
    public Guid VisitorId { get; set; }

    public Guid EventId { get; set; }

    public Guid CheckInId { get; set; }

    public bool CheckedIn { get; set; }

    public string ErrorCode { get; set; }

    public string Message { get; set; }
}
