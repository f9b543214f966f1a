/*
 * Password change request carrying old and new passwords, with a nullable UserId beside a separate
 * UserEmail field.
 */
using System;

namespace GalraNo.UserManagement.Models
{
    public class ChangePasswordDto
    {
        public Guid? UserId { get; set; }
        public string UserEmail { get; set; }
        public string OldPassword { get; set; }
        public string Password { get; set; }
    }
}
