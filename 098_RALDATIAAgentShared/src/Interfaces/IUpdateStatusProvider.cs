namespace RALDATIA.Agent.Shared.Interfaces
{
    /// <summary>
    /// Defines methods for providing state of update.
    /// </summary>
    public interface IUpdateStatusProvider
    {
        /// <summary>
        /// Gets a value indicating whether update is in progress.
        /// </summary>
        bool UpdateInProgress { get; }
    }
}
