/*
 * Inactivity window settings: timeout defaults to 15 and language to "en", colors are strings, and
 * the font size may be null.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class ShowUserInactivityWindowDto
    {
        public int TimeOut { get; set; } = 15;
        public string BackgroundColor { get; set; }
        public string TextColor { get; set; }
        public string ButtonColor { get; set; }
        public string Language { get; set; } = "en";
        public int? FontSize { get; set; }
    }
}
