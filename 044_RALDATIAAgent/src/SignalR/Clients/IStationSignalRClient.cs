using System;

namespace RALDATIA.Agent.SignalR.Clients
{
    /// <summary>
    /// SignalR client interface for real-time storage station events.
    /// </summary>
    public interface IStationSignalRClient
    {
        /// <summary>
        /// Called when the door state of a storage station has changed.
        /// </summary>
        System.Threading.Tasks.Task DoorStateChanged(Guid storageId, bool isDoorClosed);
    }
}
