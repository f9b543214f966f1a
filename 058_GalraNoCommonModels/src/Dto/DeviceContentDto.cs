/*
 * Content entry implementing IContentModel with an optional start-play time and a play type;
 * StartPlay is nullable, so an unknown time stays null rather than DateTime.MinValue.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Enums;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.Common.Models.Dto
{
    public class DeviceContentDto : IContentModel
    {
        public Guid ContentId { get; set; }
        public ContentType ContentType { get; set; }
        public string ContentTitle { get; set; }
        public DateTime? StartPlay { get; set; }
        public ContentPlayType ContentPlayType { get; set; }

        public DeviceContentDto()
        {
        }
    }
}
