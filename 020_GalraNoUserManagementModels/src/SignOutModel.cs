/*
 * Sign-out request with refresh and ID tokens, plus optional company, host and redirect URL.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class SignOutModel
{
    public string RefreshToken { get; set; }
    public string IdToken { get; set; }
    public Guid? CompanyId { get; set; }
    public string Host { get; set; }
    public string RedirectUrl { get; set; }
}
