/*
 * Keyboard colors as strings: fill, key and text, plus separate key and text colors for the active
 * state.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class KeyboardThemeDto
    {
        public string FillColor { get; set; }
        public string KeyColor { get; set; }
        public string TextColor { get; set; }
        public string ActiveTextColor { get; set; }
        public string ActiveKeyColor { get; set; }
    }
}
