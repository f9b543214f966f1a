/*
 * Screen saver input used by UpdateScheduleDto: content reference, parameter and timeout, with no
 * id or title.
 */
using GalraNo.Common.Domain.Enums;
using GalraNo.ScheduleManagement.Domain.Shared;
using System;

namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class ScreenSaverModel
    {
        public Guid ContentId { get; set; }

        public ContentType ContentType { get; set; }

        public string ContentParameter { get; set; }

        public int Timeout { get; set; }
    }
}
