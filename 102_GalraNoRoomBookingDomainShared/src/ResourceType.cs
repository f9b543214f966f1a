namespace GalraNo.RoomBooking.Domain.Shared
{
    /// <summary>
    /// Type of Resource (catering, equipment)
    /// </summary>
    public enum ResourceType
    {
        /// <summary>
        /// No explicit values; reordering members changes the stored numbers, Catering being zero.
        /// </summary>
        Catering,
        Equipment
    }
}
