/*
 * One visitor history entry, identified by Id through IModelWithId. It holds the visitor, contact
 * and event, the check-in and check-out details with actor and device, the location and area at
 * check-in, the attached documents and the deletion flags. NumberedVisitorHistoryDto extends it
 * with a row number.
 */
using System;
using GalraNo.Common.Models.Interfaces;
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitorHistoryDto : IModelWithId
{
    public Guid Id { get; set; }

    public Guid CompanyId { get; set; }

    public string CompanyName { get; set; }

    public VisitorDto Visitor { get; set; }

    public ContactDto Contact { get; set; }

    public EventDto Event { get; set; }

    public bool SelfRegistration { get; set; }

    /// <summary>
    /// Nullable here, unlike the non-nullable CheckIn in VisitLogExportDto, so an entry may have no
    /// check-in time.
    /// </summary>
    public DateTime? CheckIn { get; set; }

    public CheckedInType CheckInType { get; set; }

    public Guid? CheckedInBy { get; set; }

    public string CheckedInByFullName { get; set; }

    public Guid? CheckedInDeviceId { get; set; }

    public string CheckedInDeviceName { get; set; }

    public DateTime? CheckOut { get; set; }

    public CheckedOutType CheckOutType { get; set; }

    public Guid? CheckedOutBy { get; set; }

    public string CheckedOutByFullName { get; set; }

    public Guid? CheckedOutDeviceId { get; set; }

    public string CheckedOutDeviceName { get; set; }

    public bool VisitorDeleted { get; set; }

    public string CardId { get; set; }

    public string LocationCheckIn { get; set; }

    public string LocationCheckOut { get; set; }

    public LocationDto LocationAreaCheckIn { get; set; }

    public AreaDto AreaCheckIn { get; set; }

    public VisitorHistoryDocumentDto[] Documents { get; set; }

    public int? EventVisitorNumber { get; set; }

    /// <summary>
    /// VisitorDeleted, EventDeleted and EventVisitorDeleted are separate flags, and this type does
    /// not derive one from another.
    /// </summary>
    public bool EventDeleted { get; set; }

    public bool EventVisitorDeleted { get; set; }

    public string LicensePlate { get; set; }
}
