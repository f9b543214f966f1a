/*
 * Pairs a sign-in challenge Guid with a code string.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class SigninVerifyModel
{
    public Guid ChallengeId { get; set; }
    public string Code { get; set; }
}
