/*
 * One storage in a create request: the shared storage properties plus its Row and Column position,
 * with no Id yet.
 */
namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class CreateStationStorageDto : StationStoragePropertiesDto
    {
        public int Row { get; set; }
        public int Column { get; set; }
    }
}
