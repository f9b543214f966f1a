/*
 * Outcome of a check-out: event and visitor ids, a CheckedOut flag, and error code and message
 * strings; unlike CheckInResult it holds no record id.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class CheckOutResult
{
    public Guid EventId { get; set; }

    public Guid VisitorId { get; set; }

    public bool CheckedOut { get; set; }

    public string ErrorCode { get; set; }

    public string Message { get; set; }
}
