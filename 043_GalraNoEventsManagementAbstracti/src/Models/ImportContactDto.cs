/*
 * Contact record for import: BaseContactDto fields plus data source, address, location ids, an
 * asset map and a nullable Active flag, exposed through IContact and IModelWithExternalId, whose
 * ExternalId comes from BaseContactDto.
 */
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.EventsManagement.Domain.Shared.Interfaces;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class ImportContactDto : BaseContactDto, IContact, IModelWithExternalId
{
    public DataSource DataSource { get; set; }

    public string Address { get; set; }

    public Guid[] LocationsIds { get; set; }

    public IDictionary<string, string> AssetsDictionary { get; set; }

    public bool? Active { get; set; }
}
