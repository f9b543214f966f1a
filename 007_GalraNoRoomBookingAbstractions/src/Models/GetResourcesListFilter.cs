/*
 * Holds optional search text and an optional resource type for listing resources.
 */
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public sealed class GetResourcesListFilter
    {
        public string Search { get; set; }
        public ResourceType? ResourceType { get; set; }
    }
}
