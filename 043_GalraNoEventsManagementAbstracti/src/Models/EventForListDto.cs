/*
 * Event row for list views; compared with EventDto it inlines the company name, full location
 * objects, visitor entries and approval and parking statuses, and counts total, checked-in,
 * not-checked-out and registered visitors. Contacts use the lighter ContactForEventListDto.
 */
using GalraNo.Common.Domain.Abstractions.Models;
using GalraNo.Common.Models.Interfaces;
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

/// <summary>
/// Implements IModelWithId through the Guid Id below.
/// </summary>
public class EventForListDto : IModelWithId
{
    public Guid Id { get; set; }

    public Guid CompanyId { get; set; }

    public string CompanyName { get; set; }

    public string Title { get; set; }

    public string Description { get; set; }

    public DateTime EventStart { get; set; }

    public DateTime EventEnd { get; set; }

    public DateTime CreatedDate { get; set; }

    public DateTime? DisplayStart { get; set; }

    public DateTime? DisplayEnd { get; set; }

    public EventStatus Status { get; set; }

    public AddressDto Address { get; set; }

    public ContactForEventListDto Contact { get; set; }

    /// <summary>
    /// Visitor entries are embedded in each row, so a row's size grows with its visitor count.
    /// </summary>
    public VisitorInEventDto[] Visitors { get; set; }

    public LocationDto[] Locations { get; set; }

    /// <summary>
    /// Assets appear twice: as a string map here and as AssetValueDto objects in AssetObjects.
    /// </summary>
    public IDictionary<string, string> Assets { get; set; }

    public AssetValueDto[] AssetObjects { get; set; }

    public int VisitorsTotalCount { get; set; }

    /// <summary>
    /// Spelled CheckedInVisitorsCount here but CheckedinVisitorsCount in EventDto; case-sensitive
    /// name matching treats them as different.
    /// </summary>
    public int CheckedInVisitorsCount { get; set; }

    /// <summary>
    /// Count of visitors which are checked in to the current event and did not made check out
    /// </summary>
    public int NotCheckedOutVisitorsCount { get; set; }

    public VisitTypeDto VisitType { get; set; }

    public Guid CreatedBy { get; set; }

    public string CreatedByFullName { get; set; }

    public bool CanEdit { get; set; }

    /// <summary>
    /// A separate int from VisitorsTotalCount and CheckedInVisitorsCount; all three default to 0.
    /// </summary>
    public int RegisteredVisitorsCount { get; set; }

    public bool IsCreatedOnKiosk { get; set; }

    /// <summary>
    /// Holds the raw booking ids; BookingsIdsString below carries the same ids joined as text.
    /// </summary>
    public Guid[] BookingsIds { get; set; }

    /// <summary>
    /// The booking ids joined into one string, so a "like" text filter can search them
    /// (EventsClientExtensions.GetEventForBooking).
    /// </summary>
    public string BookingsIdsString { get; set; }

    public ContactForEventListDto DeputyOrganizer { get; set; }

    public ApprovalStatus ApprovalStatus { get; set; }
    /// <summary>
    /// Nullable, so a row with no deletion date carries null here.
    /// </summary>
    public DateTime? DeletedDate { get; set; }
    public ParkingBookingValidationStatus ParkingBookingValidationStatus { get; set; }
}
