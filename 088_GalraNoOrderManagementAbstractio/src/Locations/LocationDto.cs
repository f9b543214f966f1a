/*
 * Location read model: the shared name and description plus the location's Guid Id.
 */
using System;

namespace GalraNo.OrderManagement.Abstractions.Models.Locations
{
    public sealed class LocationDto : LocationBaseProperties
    {
        public Guid Id { get; set; }
    }
}
