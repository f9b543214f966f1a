/*
 * Lighter contact used inside event lists: base fields plus id and full name, without
 * IModelWithId.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class ContactForEventListDto : BaseContactDto
{
    public Guid Id { get; set; }

    public string FullName { get; set; }
}
