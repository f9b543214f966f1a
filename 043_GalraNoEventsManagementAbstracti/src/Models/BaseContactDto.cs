/*
 * Shared contact fields inherited by ContactDto, ContactForEventListDto, ContactForListDto and
 * ImportContactDto; every field is a string except the ShowInPhonebook flag.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class BaseContactDto
{
    public string Email { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }
    
    public string Phone { get; set; }
    
    public string Teams { get; set; }
    
    public bool ShowInPhonebook { get; set; }
    
    public string Description { get; set; }

    public string ExtensionNumber { get; set; }
    
    public string Position { get; set; }

    public string Department { get; set; }

    /// <summary>
    /// Held as a string, so leading zeros in the PIN code survive.
    /// </summary>
    public string PinCode { get; set; }

    public string ExternalId { get; set; }
}
