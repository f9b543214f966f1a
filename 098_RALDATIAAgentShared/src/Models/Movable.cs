namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// Whether the keyboard is docked or floating; Docked is the default.
    /// </summary>
    public enum Movable
    {
        Docked,
        Floating,

        // Name the keyboard process (069) reads.
        Fixed = Docked
    }
}
