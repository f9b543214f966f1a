/*
 * Holds the nine meeting fields shared by every meeting model, with a copying constructor that
 * derived types chain to.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Models;
using GalraNo.RoomBooking.Domain.Shared;
namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class MeetingPropertiesBase
    {
        public MeetingPropertiesBase()
        {
        }
        /// <summary>
        /// source must not be null.
        /// </summary>
        public MeetingPropertiesBase(MeetingPropertiesBase source)
        {
            // Only these nine base fields are copied, even when source is a derived type, so
            // RoomsIds on a MeetingProperties source, for example, is not carried over.
            ExternalId = source.ExternalId;
            Name = source.Name;
            StartDateTime = source.StartDateTime;
            EndDateTime = source.EndDateTime;
            Description = source.Description;
            ExtendedRoom = source.ExtendedRoom;
            CategoryId = source.CategoryId;
            AdditionalInfo = source.AdditionalInfo;
            SeatingArrangement = source.SeatingArrangement;
        }

        public string ExternalId { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Start and end are nullable; MeetingImportedItem hashes an absent time as zero.
        /// </summary>
        public DateTime? StartDateTime { get; set; }
        public DateTime? EndDateTime { get; set; }
        public string Description { get; set; }
        public string AdditionalInfo { get; set; }
        public SeatingArrangementType? SeatingArrangement { get; set; }
        public bool ExtendedRoom { get; set; }
        public Guid? CategoryId { get; set; }
    }
}
