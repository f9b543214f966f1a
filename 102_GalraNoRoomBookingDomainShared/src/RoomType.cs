namespace GalraNo.RoomBooking.Domain.Shared
{
    /// <summary>
    /// Type of Room
    /// </summary>
    public enum RoomType
    {
        /// <summary>
        /// Normal or Corporate Room (default)
        /// </summary>
        Standard,

        /// <summary>
        /// Demonstration room
        /// </summary>
        Demo
    }
}
