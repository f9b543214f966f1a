/*
 * E-mail address with an optional full name; the one-argument constructor leaves FullName null.
 */
namespace GalraNo.Common.Models.Dto
{
    public sealed class EmailContact
    {
        public string Email { get; set; }

        public string FullName { get; set; }

        public EmailContact()
        {
        }

        public EmailContact(string email)
        {
            Email = email;
        }

        public EmailContact(string email, string fullName)
        {
            Email = email;
            FullName = fullName;
        }
    }
}
