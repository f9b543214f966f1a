namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// Screen edge used for placement; Bottom is the default.
    /// </summary>
    public enum Position
    {
        Bottom,
        Top,

        // Name the keyboard process (069) reads: it passes Left as its "isBottom" flag.
        Left = Bottom
    }
}
