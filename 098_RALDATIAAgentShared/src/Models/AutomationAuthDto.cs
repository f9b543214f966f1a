using System;
using RALDATIA.Agent.Shared.Enums;

namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// Automated log-in of an embedded browser: the page kind and the credential whose auth data is filled in.
    /// </summary>
    public class AutomationAuthDto
    {
        public AutomationAuthType AuthType { get; set; }
        public Guid CredentialId { get; set; }
    }
}
