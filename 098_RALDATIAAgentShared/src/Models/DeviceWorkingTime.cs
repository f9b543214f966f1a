using System;
using GalraNo.DeviceManagement.Domain.Shared.Enums;

namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// Working hours for one weekday or for all days (see DeviceWorkingTimeDto).
    /// </summary>
    public record DeviceWorkingTime
    {
        public WorkingTimeDay Day { get; set; }
        public TimeSpan From { get; set; }
        public TimeSpan To { get; set; }
    }
}
