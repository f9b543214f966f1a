/*
 * Exposes an HTTP endpoint where a license plate recognition service posts a recognized plate. The
 * plate is forwarded to CommandsProcessor as a "license-plate-recognized" command for the
 * LicensePlateRecognition device class, addressed to the hardware name taken from the caller's
 * token. Unlike the scanner endpoint, it returns no body, and the command data is passed as a JSON
 * string.
 */
using System.Text.Json;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Devices.Common.Models;
using RALDATIA.Devices.Shared;
using RALDATIA.Services.ExternalCommands;
using RALDATIA.Services.ExternalCommands.Commands;
using RALDATIA.Services.WebApiListener.UserContext;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Services.WebApiListener.Controllers;

[Route("api/[controller]")]
[ApiController]
public class ExternalLicensePlateRecognitionController : ControllerBase
{
    private readonly IUserContextManager _userContextManager;
    private readonly CommandsProcessor _commandsProcessor;

    public ExternalLicensePlateRecognitionController(CommandsProcessor commandsProcessor, IUserContextManager userContextManager)
    {
        _commandsProcessor = commandsProcessor;
        _userContextManager = userContextManager;
    }

    /// <summary>
    /// Receive license plate from LPR service
    /// </summary>
    [HttpPost("license-plate-recognized")]
    [Authorize(Roles = "LicensePlateRecognition")]
    public void LicensePlateRecognized(LicensePlateRecognizedDto request)
    {
        // The string overload of Process is used here, so the DTO is serialized to JSON before it
        // is handed over; the receiving device code deserializes it.
        _commandsProcessor.Process(new ProcessInDevice<string>
        {
            DeviceFunctionalClass = DeviceFunctionalClass.LicensePlateRecognition,
            InstanceName = _userContextManager.HardwareName ?? string.Empty,
            CommandName = "license-plate-recognized",
            CommandData = JsonSerializer.Serialize(new CommandLicensePlateRecognizedDto
            {
                LicensePlate = request.LicensePlate
            })
        });
    }
}
