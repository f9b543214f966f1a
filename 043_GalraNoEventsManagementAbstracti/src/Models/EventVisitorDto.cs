/*
 * Flattened view of one visitor within one event, combining ids, contact data, notification flags,
 * registration and check-in/out history, assets and parking state. Unlike EventVisitorFromDbDto it
 * has no Id, holds assets as a string map, adds the names of who checked the visitor in and out
 * plus a CardId, and computes FullName instead of storing it.
 */
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class EventVisitorDto
{
    public Guid EventId { get; set; }

    public Guid VisitorId { get; set; }

    public Guid VisitorRootId { get; set; }

    public string ExternalId { get; set; }

    public string PinCode { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    /// <summary>
    /// Computed on each read; null parts become empty strings, so a null FirstName with LastName
    /// "Smith" gives " Smith" with a leading space.
    /// </summary>
    public string FullName => FirstName + " " + LastName;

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

    public string CheckedInByFullName { get; set; }

    public Guid? CheckedOutBy { get; set; }

    public string CheckedOutByFullName { get; set; }

    public CheckedInType CheckInType { get; set; }

    public CheckedOutType CheckOutType { get; set; }

    public bool Blocked { get; set; }

    public bool VisitorDeleted { get; set; }

    public IDictionary<string, string> Assets { get; set; }

    public bool Registered { get; set; }

    public bool OnSite { get; set; }

    public string CardId { get; set; }

    public VisitorCompanyDto VisitorCompany { get; set; }

    public bool ParkingBookingExists { get; set; }
	
    public ParkingBookingValidationStatus ParkingBookingValidationStatus { get; set; }
	
    public bool CanBookParking { get; set; }
}
