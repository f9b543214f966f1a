/*
 * Location creation input that adds an optional company id, which may be null.
 */
using System;

namespace GalraNo.OrderManagement.Abstractions.Models.Locations
{
    public sealed class LocationCreateDto : LocationBaseProperties
    {
        public Guid? CompanyId { get; set; }
    }
}
