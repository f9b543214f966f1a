/*
 * Office 365 mail options: a credential id, a save-to-sent-items switch and an enabled switch.
 */
using System;

#nullable enable

namespace GalraNo.Common.Models.Dto
{
    public sealed class Office365EmailParameters
    {
        public Guid CredentialId { get; set; }

        public bool SaveToSentItems { get; set; }

        public bool Enabled { get; set; }
    }
}
