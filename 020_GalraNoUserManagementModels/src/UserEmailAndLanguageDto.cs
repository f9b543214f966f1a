/*
 * Holds the per-user id, email, external id, language and full name that the GetEmailsAndLanguages
 * client calls return.
 */
namespace GalraNo.UserManagement.Models;

public class UserEmailAndLanguageDto
{
    public Guid Id { get; set; }
    public string Email { get; set; }
    public string ExternalId { get; set; }
    public string Language { get; set; }
    public string FullName { get; set; }
}
