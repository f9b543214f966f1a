namespace RALDATIA.Agent.SignalR.Clients
{
    /// <summary>
    /// SignalR client interface for real-time card collector events.
    /// </summary>
    public interface ICardCollectorSignalRClient
    {
        /// <summary>
        /// Called when a card has been inserted into a card collector.
        /// </summary>
        System.Threading.Tasks.Task CardInserted(string instanceName, string cardNumber);
    }
}
