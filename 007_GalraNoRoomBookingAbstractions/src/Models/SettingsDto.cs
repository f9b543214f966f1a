/*
 * Holds settings: an optional reserved time in minutes, main calendar sync with optional
 * credentials, and email domain lists with a flag for choosing the host.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Models;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public sealed class SettingsDto
    {
        public int? ReservedTimeInMinutes { get; set; }
        
        // Settings for main calendar
        public bool IsCalendarSync { get; set; }
        public Guid? CredentialsId { get; set; }
        
        //RoomBooking settings
        public string AuthorizedEmailDomains { get; set; }
        public string IgnoredEmailDomains { get; set; }
        public bool SetMeetingHostByExternalSystem { get; set; }
    }
}
