/*
 * Preferences travel as one opaque string rather than as structured fields.
 */
namespace GalraNo.UserManagement.Models
{
    public class SetPreferencesDto
    {
        public string Preferences { get; set; }
    }
}
