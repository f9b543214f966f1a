namespace RALDATIA.Agent.SignalR
{
    /// <summary>
    /// SignalR client interface for real-time room booking events.
    /// </summary>
    public interface IRoomBookingClient
    {
        /// <summary>
        /// Called when meetings have been updated.
        /// </summary>
        System.Threading.Tasks.Task MeetingsUpdated();
        /// <summary>
        /// Called when room state has been updated.
        /// </summary>
        System.Threading.Tasks.Task RoomUpdated();
    }
}
