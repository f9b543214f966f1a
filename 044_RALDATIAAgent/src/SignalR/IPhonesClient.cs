namespace RALDATIA.Agent.SignalR
{
    /// <summary>
    /// SignalR client interface for real-time phone/handset call events.
    /// </summary>
    public interface IPhonesClient
    {
        /// <summary>
        /// Called when a call has been answered.
        /// </summary>
        System.Threading.Tasks.Task CallAnswered(string instanceName);
        /// <summary>
        /// Called when a call has been started.
        /// </summary>
        System.Threading.Tasks.Task CallStarted(string instanceName);
        /// <summary>
        /// Called when a call has ended.
        /// </summary>
        System.Threading.Tasks.Task CallEnded(string instanceName);
    }
}
