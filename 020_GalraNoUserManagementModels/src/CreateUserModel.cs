/*
 * BaseUserDto plus user and company ids, a password and an invitation email flag.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class CreateUserModel : BaseUserDto
{
    public Guid UserId { get; set; }
    public Guid CompanyId { get; set; }
    public string Password { get; set; }
    public bool SendInvitationEmail { get; set; }
}
