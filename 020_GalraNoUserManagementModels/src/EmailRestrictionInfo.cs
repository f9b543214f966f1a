/*
 * Single flag that reports whether email sending is allowed.
 */
namespace GalraNo.UserManagement.Models
{
    public class EmailRestrictionInfo
    {
        public bool CanSendEmail { get; set; }
    }
}
