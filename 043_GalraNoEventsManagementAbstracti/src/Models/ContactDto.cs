/*
 * Full contact read model: BaseContactDto fields plus Guid identity, company id, full name,
 * address, location ids and a string asset map.
 */
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class ContactDto : BaseContactDto, IModelWithId
{
    public Guid Id { get; set; }

    public Guid CompanyId { get; set; }

    public string FullName { get; set; }

    public string Address { get; set; }

    public Guid[] LocationsIds { get; set; }

    public IDictionary<string, string> Assets { get; set; }
}
