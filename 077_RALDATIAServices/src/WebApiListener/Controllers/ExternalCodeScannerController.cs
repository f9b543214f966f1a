/*
 * Exposes an HTTP endpoint where an external code scanner posts a scanned code. The code is turned
 * into a "code-scanned" command for the CodeScanner device class, and CommandsProcessor is awaited
 * for a typed result. The device instance is chosen by the hardware name that
 * HttpUserContextManager reads from the caller's token.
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
public class ExternalCodeScannerController : ControllerBase
{
    private readonly IUserContextManager _userContextManager;
    private readonly CommandsProcessor _commandsProcessor;

    public ExternalCodeScannerController(CommandsProcessor commandsProcessor, IUserContextManager userContextManager)
    {
        _commandsProcessor = commandsProcessor;
        _userContextManager = userContextManager;
    }

    /// <summary>
    /// Receive code from scanner
    /// </summary>
    [HttpPost("code-scanned")]
    [Authorize(Roles = "CodeScanner")]
    public async Task<CodeScannedResultDto> CodeScanned(CodeScannedDto request)
    {
        // A token without a hardware_name claim yields an empty instance name rather than null.
        // The reply is built from the result's Title and returned to the scanner in the Code
        // field.
        var res = await _commandsProcessor.Process<CommandCodeScannedDto, CommandCodeScannedResultDto>(
            new ProcessInDevice<CommandCodeScannedDto>
            {
                DeviceFunctionalClass = DeviceFunctionalClass.CodeScanner,
                InstanceName = _userContextManager.HardwareName ?? string.Empty,
                CommandName = "code-scanned",
                CommandData = new CommandCodeScannedDto { Code = request.Code }
            });

        return new CodeScannedResultDto { Code = res.Title };
    }
}
