/*
 * Storage read model: the shared storage properties plus its Guid Id and the Row and Column where
 * it sits in the station.
 */
using System;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    public class StationStorageDto : StationStoragePropertiesDto
    {
        public Guid Id { get; set; }
        public int Row { get; set; }
        public int Column { get; set; }
    }
}
