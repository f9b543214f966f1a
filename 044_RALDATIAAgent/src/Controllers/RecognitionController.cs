/*
 * Starts and stops camera recognition over HTTP. StartRecognition resolves the camera by instance
 * name, throws when it is missing, and hands it with the requested modes to IRecognitionService.
 * StopRecognition calls the service's Stop without naming a camera.
 */
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Devices.Shared.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers;

[Route("api/[controller]")]
[ApiController]
public class RecognitionController : ControllerBase
{
    private readonly IDeviceManager _deviceManager;
    private readonly IRecognitionService _recognitionService;

    public RecognitionController(IDeviceManager deviceManager, IRecognitionService recognitionService)
    {
        _deviceManager = deviceManager;
        _recognitionService = recognitionService;
    }

    [HttpPost("StartRecognition")]
    public async Task<OperationResult<StartRecognitionResponseDto>> StartRecognition(StartRecognitionRequestDto request)
    {
        var device = _deviceManager.GetCamera(request.CameraInstanceName);
        DeviceNotFoundException.ThrowIfNull(device, DeviceFunctionalClass.Camera, request.CameraInstanceName);

        var res = await _recognitionService.Start(device, request.Modes);

        // A failure is reported in the result, not thrown. The result carries the service message
        // and the camera's Name, so callers get CameraLabel on either path.
        if (!res.IsSuccess)
        {
            return new OperationResult<StartRecognitionResponseDto>(false, res.Message,
                new StartRecognitionResponseDto() { CameraLabel = device.Name });
        }

        return new OperationResult<StartRecognitionResponseDto>(new StartRecognitionResponseDto() { CameraLabel = device.Name });
    }

    [HttpPost("StopRecognition")]
    public void StopRecognition()
    {
        _recognitionService.Stop();
    }
}
