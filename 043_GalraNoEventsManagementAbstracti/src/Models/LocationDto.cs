/*
 * Stored location: LocationProperties plus the Guid Id for IModelWithId.
 */
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class LocationDto : LocationProperties, IModelWithId
{
    public Guid Id { get; set; }
}
