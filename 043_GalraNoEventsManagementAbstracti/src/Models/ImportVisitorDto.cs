/*
 * Visitor as received for import: plain string contact fields and an array of license plates, with
 * no id or external id.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class ImportVisitorDto
{
    public string Email { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string CompanyName { get; set; }

    public string Phone { get; set; }

    public string Address { get; set; }
    
    public string[] LicensePlates { get; set; }
}
