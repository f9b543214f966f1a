namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// Screen edge used for placement; Bottom is the default.
    /// </summary>
    public enum Position
    {
        Bottom,
        Top
    }
}
