/*
 * Holds a sync source's optional credentials, active flag, authorized and ignored email domain
 * strings, and source type.
 */
using System;
using GalraNo.RoomBooking.Domain.Shared;

namespace GalraNo.RoomBooking.Abstractions.Models
{
    public class SyncSourceProperties
    {
        public Guid? CredentialsId { get; set; }
        public bool IsActive { get; set; }
        public string AuthorizedEmailDomains { get; set; }
        public string IgnoredEmailDomains { get; set; }
        public SourceType SourceType { get; set; }
    }
}
