/*
 * Answer to a checked-in query: visitor and event ids, the CheckedIn flag, and error code and
 * message strings.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class IsCheckedInResult
{
    public Guid VisitorId { get; set; }

    public Guid EventId { get; set; }

    public bool CheckedIn { get; set; }

    public string ErrorCode { get; set; }

    public string Message { get; set; }
}
