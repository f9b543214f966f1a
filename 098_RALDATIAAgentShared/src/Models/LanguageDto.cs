/*
 * Carries a language value as a string, with no format enforced.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class LanguageDto
    {
        public string Language { get; set; }
    }
}
