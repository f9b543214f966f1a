/*
 * Wraps one setting Value as a string.
 */
namespace GalraNo.UserManagement.Models
{
    public class SettingValueDto
    {
        public string Value { get; set; }
    }
}
