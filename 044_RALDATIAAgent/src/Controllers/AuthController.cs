using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common;
using Microsoft.AspNetCore.Mvc;
using RALDATIA.Agent.GalraNoClient;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Services.Helpers;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class AuthController : ControllerBase
    {
        private readonly ICommunicationDataProvider _communicationDataProvider;
        private readonly IAppSettingsProvider _appSettingsProvider;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly IPlatformProxyClient _platformProxyClient;

        public AuthController(IAppSettingsProvider appSettingsProvider, ICommunicationDataProvider communicationDataProvider, 
            IDeviceInfoProvider deviceInfoProvider, IPlatformProxyClient platformProxyClient)
        {
            _appSettingsProvider = appSettingsProvider;
            _communicationDataProvider = communicationDataProvider;
            _deviceInfoProvider = deviceInfoProvider;
            _platformProxyClient = platformProxyClient;
        }

        [HttpGet("getData")]
        public ActionResult<AuthDataDto> GetData()
        {
            return Ok(new AuthDataDto
            {
                Key = "Authorization",
                Schema = "Device",
                Value = _communicationDataProvider.AccessToken,
                PlatformBaseUrl = GetPlatformBaseUrl()
            });
        }

        private string GetPlatformBaseUrl()
        {
            if (!_platformProxyClient.IsEnabled)
            {
                return _appSettingsProvider.GetValue<string>("GalraNoClient.BaseUrl");
            }
            else
            {
                var url = NetworkHelper.GetUrlForCaller(_deviceInfoProvider.WebServerUrl, HttpContext.Request.Host.Host);
                return url + "/api/platform";
            }
        }
    }
}
