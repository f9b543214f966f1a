/*
 * Sign-up payload: a company name plus the same user profile strings as BaseUserDto. It omits
 * Description, Roles and LocationRoles and does not inherit from BaseUserDto.
 */
namespace GalraNo.UserManagement.Models
{
    public class SignupModel
    {
        public string CompanyName { get; set; }
        public string Email { get; set; }
        public string Username { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Position { get; set; }
        public string PhoneNumber { get; set; }
        public string Country { get; set; }
        public string ExternalId { get; set; }
        public string Language { get; set; }
    }
}
