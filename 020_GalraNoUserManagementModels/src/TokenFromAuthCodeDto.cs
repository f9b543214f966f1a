/*
 * Auth code exchange request. CodeType starts as UserNameLocationRoleFeature whenever the creator
 * or the payload leaves it unset. The other context fields match those of RefreshTokenModel.
 */
using System;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models;

public class TokenFromAuthCodeDto
{
    public AuthCodeType CodeType { get; set; } = AuthCodeType.UserNameLocationRoleFeature;
    public Guid? CompanyId { get; set; }
    public string EmailDomain { get; set; }
    public string RedirectUrl { get; set; }
    public string Code { get; set; }
}
