/*
 * Full event read model holding identity, schedule, status, address, location ids, organizer and
 * deputy contacts, visitor counts, visit type, creation audit and booking data. It meets
 * IModelWithExternalId through ExternalId, and bookings appear both as BookingsIds and as
 * BookingsRooms.
 */
using GalraNo.Common.Models.Interfaces;
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class EventDto : IModelWithExternalId
{
    public Guid Id { get; set; }

    public string Title { get; set; }

    public string Description { get; set; }

    public DateTime EventStart { get; set; }

    public DateTime EventEnd { get; set; }

    /// <summary>
    /// The display window is nullable and kept apart from the required EventStart and EventEnd.
    /// </summary>
    public DateTime? DisplayStart { get; set; }

    public DateTime? DisplayEnd { get; set; }

    public EventStatus Status { get; set; }

    public AddressDto Address { get; set; }

    public Guid[] Locations { get; set; }

    public ContactDto Contact { get; set; }

    public ContactDto DeputyOrganizer { get; set; }

    public Guid CompanyId { get; set; }

    /// <summary>
    /// Counts are plain ints and read 0 when never set.
    /// </summary>
    public int VisitorsTotalCount { get; set; }

    /// <summary>
    /// Spelled CheckedinVisitorsCount here but CheckedInVisitorsCount in EventForListDto;
    /// case-sensitive name matching treats them as different.
    /// </summary>
    public int CheckedinVisitorsCount { get; set; }

    public IDictionary<string, string> Assets { get; set; }

    public VisitTypeDto VisitType { get; set; }

    public DateTime CreatedDate { get; set; }

    public Guid CreatedBy { get; set; }

    public string CreatedByFullName { get; set; }

    public bool CanEdit { get; set; }

    public string ExternalId { get; set; }

    public Guid[] BookingsIds { get; set; }

    public BookingRoom[] BookingsRooms { get; set; }
    
    public DateTime ModifiedDate { get; set; }
}
