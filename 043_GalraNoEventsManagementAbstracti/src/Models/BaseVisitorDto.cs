/*
 * Basic visitor fields, all strings: name parts, company name, email, phone and description;
 * nothing here identifies the visitor.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class BaseVisitorDto
{
    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string CompanyName { get; set; }

    public string Email { get; set; }

    public string Phone { get; set; }

    public string Description { get; set; }
}
