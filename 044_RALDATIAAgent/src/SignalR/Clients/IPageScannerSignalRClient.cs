namespace RALDATIA.Agent.SignalR.Clients
{
    /// <summary>
    /// SignalR client interface for real-time page scanner events.
    /// </summary>
    public interface IPageScannerSignalRClient
    {
        /// <summary>
        /// Called when a paper document has been inserted into a page scanner.
        /// </summary>
        System.Threading.Tasks.Task PaperInserted(string instanceName);
        /// <summary>
        /// Called when a paper document has been removed from a page scanner.
        /// </summary>
        System.Threading.Tasks.Task PaperRemoved(string instanceName);
        /// <summary>
        /// Called when the page scanner state has changed.
        /// </summary>
        System.Threading.Tasks.Task StateChanged(string instanceName, string state, string stateMessage);
    }
}
