using System;

namespace GalraNo.OrderManagement.Abstractions.Models
{
    /// <summary>
    /// Box state for the UI.
    /// </summary>
    public class StationStorageUiStateDto
    {
        public Guid Id { get; set; }
        public bool Enabled { get; set; }
    }
}
