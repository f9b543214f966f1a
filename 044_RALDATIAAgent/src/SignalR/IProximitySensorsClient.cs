using System.Threading.Tasks;

namespace RALDATIA.Agent.SignalR
{
    /// <summary>
    /// SignalR client interface for real-time proximity sensor events.
    /// </summary>
    public interface IProximitySensorsClient
    {
        /// <summary>
        /// Called when a nearby object has been detected or cleared by a proximity sensor.
        /// </summary>
        Task ObjectNearbyPresent(string instanceName, bool present);
    }
}
