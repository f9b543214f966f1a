/*
 * Contact row for list views; unlike ContactDto it carries the company name and full LocationDto
 * objects instead of bare location ids.
 */
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class ContactForListDto : BaseContactDto, IModelWithId
{
    public Guid Id { get; set; }

    public Guid CompanyId { get; set; }

    public string CompanyName { get; set; }

    public string FullName { get; set; }

    public string Address { get; set; }

    public LocationDto[] Locations { get; set; }

    public IDictionary<string, string> Assets { get; set; }
}
