/*
 * Language entry pairing a Code string with a display Name.
 */
namespace GalraNo.UserManagement.Models
{
    public class LanguageDto
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
