using System;
using GalraNo.OrderManagement.Domain.Shared.Enums;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    /// <summary>
    /// Station fields shared by create, update and read.
    /// </summary>
    public class StationPropertiesDto
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }
        /// <summary>
        /// Null when no device is assigned to the station.
        /// </summary>
        public Guid? DeviceId { get; set; }
        public TerminalPosition TerminalPosition { get; set; }
    }
}
