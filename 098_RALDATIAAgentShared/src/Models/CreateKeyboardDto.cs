namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// Everything the keyboard needs to open: its theme colours and layout settings.
    /// </summary>
    public class CreateKeyboardDto : KeyboardThemeDto
    {
        public string Language { get; set; }
        public double Zoom { get; set; } = 1;
        public Movable Movable { get; set; }
        public Position Position { get; set; }
        public State State { get; set; }
    }
}
