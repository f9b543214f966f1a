/*
 * Station update input: the shared properties plus storages given as update items, each keyed by
 * its own Id.
 */
namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class UpdateStationDto : StationPropertiesDto
    {
        public UpdateStationStorageDto[] Storages { get; set; }
    }
}
