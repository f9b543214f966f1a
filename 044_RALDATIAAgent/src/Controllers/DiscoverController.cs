/*
 * Serves a discovery endpoint under the controller name, outside the api prefix the other
 * controllers use. It tells the caller which URL to use to reach this agent.
 */
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Services.Helpers;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers
{
    [Route("[controller]")]
    [ApiController]
    public class DiscoverController : ControllerBase
    {
        private readonly IDeviceInfoProvider _deviceInfoProvider;

        public DiscoverController(IDeviceInfoProvider deviceInfoProvider)
        {
            _deviceInfoProvider = deviceInfoProvider;
        }

        /// <summary>
        /// Discovery endpoint
        /// </summary>
        [HttpGet]
        public DiscoverUrlDto GetAsync()
        {
            // The configured web server URL and the host name the caller used are passed to
            // NetworkHelper.GetUrlForCaller. Request.Host.Host is that host name without the port.
            return new DiscoverUrlDto
            {
                // Обозначить адрес вызванного агента
                ApplicationUrl = NetworkHelper.GetUrlForCaller(_deviceInfoProvider.WebServerUrl, this.Request.Host.Host)
            };
        }
    }
}
