/*
 * Import request carrying an optional day, which may be null.
 */
using System;

namespace GalraNo.ScheduleManagement.Abstractions.Models
{
    public class ImportFromBralaniaRequestDto
    {
        public DateTime? Day { get; set; }
    }
}
