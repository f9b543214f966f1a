/*
 * Storage update item keyed by a Guid Id; unlike the create item it has no Row or Column.
 */
using System;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class UpdateStationStorageDto : StationStoragePropertiesDto
    {
        public Guid Id { get; set; }
    }
}
