/*
 * Carries a resource with its type, name, description, group, status, image, modification time,
 * per-room quantity limit, and price with currency. ResourceForListDto repeats these fields and
 * adds a thumbnail URL.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Models.Interfaces;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public sealed class ResourceDto : IModelWithId
    {
        public Guid Id { get; set; }
        public ResourceType ResourceType { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Group { get; set; }
        public ResourceStatus Status { get; set; }
        public Guid? ImageFileId { get; set; }

        public DateTime ModifiedDate { get; set; }

        public int? MaxQuantityPerRoom { get; set; }
        public decimal? Price { get; set; }
        public Currency? PriceCurrency { get; set; }
    }
}
