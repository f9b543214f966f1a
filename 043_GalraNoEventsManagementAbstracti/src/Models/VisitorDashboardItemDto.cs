/*
 * One dashboard row for a visitor at an event, exposed by Id through IModelWithId. It holds the
 * company, statuses, check-in and check-out actors, times and devices, identifiers such as PIN,
 * card and license plate, and the nested VisitorDto and EventDto.
 */
using System;
using GalraNo.Common.Models.Interfaces;
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public sealed class VisitorDashboardItemDto : IModelWithId
{
    public Guid Id { get; set; }

    public Guid CompanyId { get; set; }

    public string CompanyName { get; set; }

    public VisitorInEventStatus VisitorStatus { get; set; }

    public ApprovalStatus ApprovalStatus { get; set; }

    public int VisitorsTotalCount { get; set; }

    public LocationDto[] Locations { get; set; }

    public CheckedInType CheckInType { get; set; }

    /// <summary>
    /// Each actor and each device appears as a nullable Guid plus a display string, and nothing in
    /// this type keeps the two in step.
    /// </summary>
    public Guid? CheckedInBy { get; set; }

    public string CheckedInByFullName { get; set; }

    public DateTime? CheckedInDate { get; set; }

    public CheckedOutType CheckOutType { get; set; }

    public Guid? CheckedOutBy { get; set; }

    public string CheckedOutByFullName { get; set; }

    public DateTime? CheckedOutDate { get; set; }

    public bool SelfRegistration { get; set; }

    public bool IsDeleted { get; set; }

    /// <summary>
    /// Nullable, so a row may carry no per-event visitor number.
    /// </summary>
    public int? EventVisitorNumber { get; set; }

    public string PinCode { get; set; }

    public string LicensePlate { get; set; }

    public string CardId { get; set; }

    public VisitorDto Visitor { get; set; }

    public EventDto Event { get; set; }

    public Guid? CheckedInDeviceId { get; set; }

    public Guid? CheckedOutDeviceId { get; set; }

    public string CheckedInDeviceName { get; set; }

    public string CheckedOutDeviceName { get; set; }
}
