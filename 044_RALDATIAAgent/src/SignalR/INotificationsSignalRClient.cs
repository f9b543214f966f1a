namespace RALDATIA.Agent.SignalR
{
    /// <summary>
    /// SignalR client interface for real-time notification events.
    /// </summary>
    public interface INotificationsSignalRClient
    {
        /// <summary>
        /// Called when a user interaction event is received.
        /// </summary>
        System.Threading.Tasks.Task UserInteraction();
        /// <summary>
        /// Called when plugin licenses have changed and may need reloading.
        /// </summary>
        System.Threading.Tasks.Task PluginLicensesChanged();
        /// <summary>
        /// Called when the SignalR connection is re-established.
        /// </summary>
        System.Threading.Tasks.Task Reconnected();
        /// <summary>
        /// Called when the authentication access token has been refreshed.
        /// </summary>
        System.Threading.Tasks.Task AccessTokenRefreshed();
    }
}
