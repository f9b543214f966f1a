/*
 * Screen saver with id, content reference, title, parameter and an int timeout; it implements
 * IContentModel.
 */
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Interfaces;
using GalraNo.ScheduleManagement.Domain.Shared;
using System;

namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class ScreenSaverDto : IContentModel
    {
        public Guid Id { get; set; }

        public Guid ContentId { get; set; }

        public string ContentTitle { get; set; }

        public ContentType ContentType { get; set; }

        public string ContentParameter { get; set; }

        public int Timeout { get; set; }
    }
}
