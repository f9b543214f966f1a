namespace RALDATIA.Agent.Services.Interfaces
{
    /// <summary>
    /// Service responsible for loading and validating plugin licenses at agent startup.
    /// </summary>
    public interface IPluginLicenseService
    {
        /// <summary>
        /// Retrieves plugin licenses and evaluates each plugin's licensed state.
        /// </summary>
        void Initialize();
    }
}
