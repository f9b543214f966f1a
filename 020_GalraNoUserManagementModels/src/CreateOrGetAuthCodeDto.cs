/*
 * Same expiry and claim fields as CreateAuthCodeDto, plus the object the code links to, given as a
 * Guid and a LinkedObjectType.
 */
using System;
using GalraNo.UserManagement.Domain.Shared;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models;

public class CreateOrGetAuthCodeDto
{
    public Guid LinkedObjectId { get; set; }
    public LinkedObjectType LinkedObjectType { get; set; }
    public int? ExpireInMinutes { get; set; }
    public DateTime? ExpireAt { get; set; }
    public ClaimData[] Claims { get; set; }
}
