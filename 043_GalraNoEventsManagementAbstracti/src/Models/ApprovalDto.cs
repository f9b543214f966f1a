/*
 * Read model for one approval item, joining the visitor, contact, event and that event's locations
 * with the approval status and its timestamps. The nullable dates may be absent, while
 * RegistrationDate is a plain DateTime and so always holds a value, DateTime.MinValue if never
 * set.
 */
using GalraNo.EventsManagement.Domain.Shared.Enums;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models;

/// <summary>
/// Implements IModelWithId through the Guid Id below.
/// </summary>
public sealed class ApprovalDto : IModelWithId
{
    public Guid Id { get; set; }

    public VisitorDto Visitor { get; set; }

    public ContactDto Contact { get; set; }

    public EventDto Event { get; set; }

    public LocationDto[] EventLocations { get; set; }

    public DateTime? CheckIn { get; set; }

    public DateTime RegistrationDate { get; set; }

    public ApprovalStatus ApprovalStatus { get; set; }
    
    public DateTime? ApprovalRequiredDate { get; set; }

    public DateTime? DecisionDate { get; set; }
    
    public DateTime? ApprovalStatusChangedDate { get; set; }

    public FileAssetDto[] FileAssets { get; set; }

    public string DisapprovalReason { get; set; }

    /// <summary>
    /// Nullable, so an approval can carry no visitor number.
    /// </summary>
    public int? EventVisitorNumber { get; set; }
}
