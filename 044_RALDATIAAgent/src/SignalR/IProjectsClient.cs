namespace RALDATIA.Agent.SignalR
{
    /// <summary>
    /// SignalR client interface for real-time project lifecycle events.
    /// </summary>
    public interface IProjectsClient
    {
        /// <summary>
        /// Called when a project configuration has been updated.
        /// </summary>
        System.Threading.Tasks.Task ProjectConfigUpdated(string projectId);
        /// <summary>
        /// Called when a project has been removed.
        /// </summary>
        System.Threading.Tasks.Task ProjectRemoved(string projectId);
    }
}
