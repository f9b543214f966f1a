namespace GalraNo.OrderManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Side of the station on which its terminal stands.
    /// </summary>
    public enum TerminalPosition
    {
        Left,
        Right
    }
}
