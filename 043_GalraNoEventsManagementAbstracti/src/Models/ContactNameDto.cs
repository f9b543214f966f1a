namespace GalraNo.EventsManagement.Abstractions.Models;

/// <summary>
/// Contain contact id and full name
/// </summary>
public sealed class ContactNameDto
{
    /// <summary>
    /// Contact id
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Contact full name
    /// </summary>
    public string FullName { get; set; }

    /// <summary>
    /// Contact email
    /// </summary>
    public string Email { get; set; }
}
