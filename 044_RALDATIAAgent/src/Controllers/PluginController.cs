/*
 * Returns the plugin license records from the injected device info provider, unchanged, as an
 * array through one GET endpoint.
 */
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PluginController(IDeviceInfoProvider deviceInfoProvider) : ControllerBase
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider = deviceInfoProvider;

        [HttpGet("licenses")]
        public PluginLicense[] GetPluginsLicenses()
        {
            return _deviceInfoProvider.GetPluginsLicenses();
        }
    }
}
