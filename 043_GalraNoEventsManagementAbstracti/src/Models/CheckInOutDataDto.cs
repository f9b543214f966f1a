/*
 * Fields shared by check-in and check-out requests: a code, location text, optional event and
 * visitor ids, a CheckInType and an optional timestamp.
 */
using GalraNo.EventsManagement.Abstractions.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class CheckInOutDataDto
{
    public string Code { get; set; }

    public string Location { get; set; }

    public Guid? EventId { get; set; }

    public Guid? VisitorId { get; set; }

    public CheckInType Type { get; set; }

    public DateTime? DateTime { get; set; }
}
