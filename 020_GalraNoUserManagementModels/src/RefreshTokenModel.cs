/*
 * Refresh request: the refresh token plus nullable company, email domain and redirect URL context.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class RefreshTokenModel
{
    public string RefreshToken { get; set; }
    public Guid? CompanyId { get; set; }
    public string EmailDomain { get; set; }
    public string RedirectUrl { get; set; }
}
