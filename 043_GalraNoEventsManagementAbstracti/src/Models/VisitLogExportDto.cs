/*
 * Export shapes for visit log rows. Each row links a visitor and an event with their check-in and
 * check-out details, and adds computed columns. The computed properties read other fields on every
 * access, so changing CheckInType, CheckOutType or the full names changes their output at once.
 * VisitLogExportEventDto is nested in each row and holds the event's locations, contact, assets
 * and visit type.
 */
using System;
using System.Linq;
using GalraNo.Common.Models.Interfaces;
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class VisitLogExportDto : IModelWithId
{
    public int RowNumber { get; set; }

    public Guid Id { get; set; }

    public VisitorExportDto Visitor { get; set; }

    public VisitLogExportEventDto Event { get; set; }

    public DateTime CheckIn { get; set; }

    public DateTime? CheckOut { get; set; }

    public bool SelfRegistration { get; set; }

    public string CardId { get; set; }

    public CheckedInType CheckInType { get; set; }

    public CheckedOutType CheckOutType { get; set; }

    public Guid? CheckedInBy { get; set; }

    public Guid? CheckedOutBy { get; set; }

    public string CheckedInByFullName { get; set; }

    public string CheckedOutByFullName { get; set; }

    /// <summary>
    /// Returns CheckedInByFullName only for manual check-ins. Any other CheckInType yields an empty
    /// string, not null.
    /// </summary>
    public string ManualCheckedInByFullName => CheckInType == CheckedInType.Manually
        ? CheckedInByFullName
        : string.Empty;

    public string ManualCheckedOutByFullName => CheckOutType == CheckedOutType.Manually
        ? CheckedOutByFullName
        : string.Empty;

    public bool AutoCheckOut => CheckOutType == CheckedOutType.System;

    public string LocationCheckIn { get; set; }

    public string LocationCheckOut { get; set; }

    public LocationDto LocationAreaCheckIn { get; set; }

    public AreaDto AreaCheckIn { get; set; }

    public DateTime RegistrationDate { get; set; }

    public string LicensePlate { get; set; }
}

public class VisitLogExportEventDto
{
    public Guid Id { get; set; }

    public string Title { get; set; }

    public DateTime EventStart { get; set; }

    public DateTime EventEnd { get; set; }

    public VisitLogExportLocationDto[] Locations { get; set; }

    /// <summary>
    /// Joins location names with a bare comma, so names A and B give "A,B" and an empty array gives
    /// an empty string. A null Locations throws when this property is read.
    /// </summary>
    public string LocationsString => string.Join(",", Locations.Select(l => l.Name));

    public VisitLogExportEventContactDto Contact { get; set; }

    public Common.Domain.Abstractions.Models.AssetValueDto[] Assets { get; set; }

    public VisitTypeDto VisitType { get; set; }
}

public class VisitLogExportLocationDto
{
    public string Name { get; set; }

    public string Address { get; set; }
}
