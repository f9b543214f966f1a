/*
 * Auth code request; both expiry fields are nullable, so a request can carry either, both or
 * neither.
 */
using System;
using GalraNo.UserManagement.Domain.Shared;

namespace GalraNo.UserManagement.Models;

public class CreateAuthCodeDto
{
    public int? ExpireInMinutes { get; set; }
    public DateTime? ExpireAt { get; set; }
    public ClaimData[] Claims { get; set; }
}
