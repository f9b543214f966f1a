/*
 * Single flag that reports whether SMS sending is allowed.
 */
namespace GalraNo.UserManagement.Models
{
    public class SmsRestrictionInfo
    {
        public bool CanSendSms { get; set; }
    }
}
