/*
 * Event-visitor record with its own Guid Id, carrying much the same content as EventVisitorDto but
 * with a stored FullName, assets as AssetValueDto objects, and no card id or names of who checked
 * the visitor in or out.
 */
using GalraNo.Common.Domain.Abstractions.Models;
using GalraNo.Common.Models.Interfaces;
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

/// <summary>
/// Meets IModelWithId through the Id below.
/// </summary>
public class EventVisitorFromDbDto : IModelWithId
{
    public Guid Id { get; set; }

    public Guid EventId { get; set; }

    public Guid VisitorId { get; set; }

    public Guid VisitorRootId { get; set; }

    public string ExternalId { get; set; }

    public string PinCode { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    /// <summary>
    /// A stored value; nothing in this class keeps it in step with FirstName and LastName.
    /// </summary>
    public string FullName { get; set; }

    public string Company { get; set; }

    public string CompanyName { get; set; }

    public string Email { get; set; }

    public string Phone { get; set; }

    public string Address { get; set; }

    public string MailLanguage { get; set; }

    public bool NotificationSent { get; set; }

    public bool GroupNotificationSent { get; set; }

    public bool? SelfRegistration { get; set; }

    public DateTime? RegistrationDate { get; set; }

    public DateTime? CheckedInDate { get; set; }

    public DateTime? CheckedOutDate { get; set; }

    public Guid? CheckedInBy { get; set; }

    /// <summary>
    /// Only the ids of who checked the visitor in and out are held here, not their names.
    /// </summary>
    public Guid? CheckedOutBy { get; set; }

    public CheckedInType CheckInType { get; set; }

    public CheckedOutType CheckOutType { get; set; }

    public bool Blocked { get; set; }

    public bool VisitorDeleted { get; set; }

    /// <summary>
    /// Assets as AssetValueDto objects rather than the string map EventVisitorDto uses.
    /// </summary>
    public AssetValueDto[] Assets { get; set; }

    public bool Registered { get; set; }

    public bool OnSite { get; set; }

    public VisitorCompanyDto VisitorCompany { get; set; }

    public bool ParkingBookingExists { get; set; }
    
    public ParkingBookingValidationStatus ParkingBookingValidationStatus { get; set; }
    
    public bool CanBookParking { get; set; }
}
