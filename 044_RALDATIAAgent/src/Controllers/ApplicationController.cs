using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Services.Interfaces;
using System.Threading;
using Microsoft.AspNetCore.Mvc;
using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ApplicationController : ControllerBase
    {

        private readonly IDeviceInfoManager _deviceInfoManager;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly IPopupWindowManager _popupWindowManager;
        private readonly ILivenessService _livenessService;

        public ApplicationController(IDeviceInfoManager deviceInfoManager, IDeviceInfoProvider deviceInfoProvider, 
            IPopupWindowManager popupWindowManager, ILivenessService livenessService)
        {
            _deviceInfoManager = deviceInfoManager;
            _deviceInfoProvider = deviceInfoProvider;
            _popupWindowManager = popupWindowManager;
            _livenessService = livenessService;
        }

        [HttpPost("StartPreview")]
        public IActionResult StartPreview(StartPreviewRequestDto request)
        {
            _deviceInfoManager.PreviewContent(request.ContentType, request.ContentId);
            return Ok();
        }

        [HttpGet("IsPreviewAvailable")]
        public IActionResult IsPreviewAvailable()
        {
            return Ok(_deviceInfoManager.IsPreviewAvailable());
        }

        [HttpGet("platform-device")]
        public PlatformDeviceDto PlatformDevice()
        {
            return new PlatformDeviceDto
            {
                Id = _deviceInfoProvider.DeviceId,
                Name = _deviceInfoProvider.Name,
                GroupName = _deviceInfoProvider.DeviceGroupName,
                Address = new PlatformDeviceAddressDto
                {
                    Latitude = _deviceInfoProvider.Latitude,
                    Longitude = _deviceInfoProvider.Longitude
                }
            };
        }

        [HttpPost("show-user-inactivity-window")]
        public ShowUserInactivityWindowResultDto ShowUserInactivityWindow(ShowUserInactivityWindowDto data, CancellationToken cancellationToken)
        {
            var closeAction = _popupWindowManager.ShowUserInactivityWindow(data, cancellationToken);
            return new ShowUserInactivityWindowResultDto
            {
                CloseAction = closeAction
            };
        }

        [HttpPost("{module-name}/set-alive")]
        public void SetModuleAlive([FromRoute(Name = "module-name")] string moduleName)
        {
            _livenessService.SetAlive(moduleName);
        }
    }
}
