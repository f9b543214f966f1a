using System.Threading.Tasks;

namespace RALDATIA.Agent.SignalR
{
    /// <summary>
    /// SignalR client interface for receiving and broadcasting general bus messages.
    /// </summary>
    public interface IBusClient
    {
        /// <summary>
        /// Broadcasts a message to all connected agents.
        /// </summary>
        /// <param name="message">The broadcast message content.</param>
        Task BroadcastMessage(string message);
    }
}
