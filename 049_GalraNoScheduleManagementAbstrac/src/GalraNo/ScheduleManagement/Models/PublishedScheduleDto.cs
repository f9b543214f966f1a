/*
 * Describes a published schedule as its id, its screen saver and a sequence of published schedule
 * items.
 */
using System;
using System.Collections.Generic;
using GalraNo.ScheduleManagement.Abstractions.Models;

namespace GalraNo.ScheduleManagement.Models
{
    public class PublishedScheduleDto
    {
        public Guid Id { get; set; }

        public PublishedScreenSaverDto ScreenSaver { get; set; }

        /// <summary>
        /// This is an IEnumerable, so it may be enumerated lazily.
        /// </summary>
        public IEnumerable<PublishedScheduleItemDto> ScheduleItems { get; set; }
    }
}
