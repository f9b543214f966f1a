namespace GalraNo.EventsManagement.Abstractions.Models;

/// <summary>
/// Visitor id with first and last name and e-mail (see VisitorNameDtoExtensions.GetFullName).
/// </summary>
public class VisitorNameDto
{
    public Guid Id { get; set; }

    public string FirstName { get; set; }

    public string LastName { get; set; }

    public string Email { get; set; }
}
