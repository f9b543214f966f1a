/*
 * Company settings payload holding only a TimeZone string.
 */
namespace GalraNo.UserManagement.Models;

public sealed class CompanySettingsDto
{
    public string TimeZone { get; set; }
}
