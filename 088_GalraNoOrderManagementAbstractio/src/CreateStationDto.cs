/*
 * Station creation input: the shared station properties plus the storages to create, each placed
 * by row and column.
 */
namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class CreateStationDto : StationPropertiesDto
    {
        public CreateStationStorageDto[] Storages { get; set; }
    }
}
