/*
 * Identifies a sign-in challenge by its Guid.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class SigninResendModel
{
    public Guid ChallengeId { get; set; }
}
