using RALDATIA.Agent.Shared.Interfaces;

namespace RALDATIA.Player.Helpers
{
    /// <summary>
    /// Addresses the player loads its module pages from: the agent's own web server.
    /// </summary>
    public class PlayerHelper
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        public PlayerHelper(IDeviceInfoProvider deviceInfoProvider)
        {
            _deviceInfoProvider = deviceInfoProvider;
        }

        public string GetBaseUrl()
        {
            return _deviceInfoProvider.WebServerUrl?.TrimEnd('/');
        }
    }
}
