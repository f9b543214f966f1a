/*
 * Published screen saver: the content it shows with its parameter, title and thumbnail URL, and an
 * int timeout. Unlike ScreenSaverDto, it does not implement IContentModel.
 */
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;
using GalraNo.ScheduleManagement.Domain.Shared;
using System;

namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class PublishedScreenSaverDto
    {
        public Guid Id { get; set; }

        public Guid ContentId { get; set; }

        public ContentType ContentType { get; set; }

        public string ContentParameter { get; set; }

        public string ContentTitle { get; set; }

        public string ContentThumbnailUrl { get; set; }

        public int Timeout { get; set; }
    }
}
