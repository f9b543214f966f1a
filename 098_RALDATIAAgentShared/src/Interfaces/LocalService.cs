namespace RALDATIA.Agent.Shared.Interfaces
{
    /// <summary>
    /// For PlayerService client application selecting a communication channel.
    /// </summary>
    public enum LocalService
    {
        /// <summary>
        /// Default route communicating via HTTP API.
        /// </summary>
        Api,

        /// <summary>
        /// Named pipe.
        /// </summary>
        NamedPipe,

        // Name the agent's start-up uses for its web API.
        AgentWeb = Api
    }
}
