/*
 * SMTP connection settings for a company module; credentials are referenced by CredentialId rather
 * than stored inline.
 */
using System;

namespace GalraNo.UserManagement.Models;

public sealed class CompanyModuleSmtpSettingDto
{
    public Guid CredentialId { get; set; }
    public string Host { get; set; }
    public int Port { get; set; }
    public int TimousSec { get; set; }
    public bool EnabledSsl { get; set; }
}
