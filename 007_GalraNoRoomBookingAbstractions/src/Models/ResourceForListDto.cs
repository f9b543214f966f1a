/*
 * Repeats every ResourceDto field and adds a thumbnail URL for list results; the two types share
 * no base class, so a field added to one must be added to the other by hand.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Models.Interfaces;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public sealed class ResourceForListDto : IModelWithId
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
        
        public string ThumbnailUrl { get; set; }
    }
}
