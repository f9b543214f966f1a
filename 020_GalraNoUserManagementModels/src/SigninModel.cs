/*
 * Password sign-in request with email, host and a StaySignedIn flag.
 */
namespace GalraNo.UserManagement.Models
{
    public class SigninModel
    {
        public string Email { get; set; }
        public string Password { get; set; }
        public string Host { get; set; }
        public bool StaySignedIn { get; set; }
    }
}
