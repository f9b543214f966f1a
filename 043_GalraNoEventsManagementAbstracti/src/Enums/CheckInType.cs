/*
 * Lists the kinds of code a check-in lookup can read, each with a fixed numeric value.
 */
using System.Security.Principal;

namespace GalraNo.EventsManagement.Abstractions.Enums
{
    public enum CheckInType
    {
        ExternalId = 0,
        Pin = 1,
        EventIdVisitorId = 2,
        CardId = 3,
        EventVisitorPin = 4,
        VisitorStaticPin = 5,
        ExternalCode = 6,
    }
}
