/*
 * Exposes two HTTP PUT endpoints under api/sessions. One starts a session for a contact name and
 * the other stops the current session. Each forwards the call to the injected session manager and
 * wraps its boolean outcome in a StartSessionResult, so the response shape is the same for start
 * and stop.
 */
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Common;
using RALDATIA.Plugin.OrderStation.Interfaces;
using RALDATIA.Plugin.OrderStation.Models;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Plugin.OrderStation.Controllers;

[Route("api/[controller]")]
[ApiController]
public class SessionsController : ControllerBase
{
    readonly ISessionManager _sessionManager;

    public SessionsController(
        ISessionManager sessionManager)
    {
        _sessionManager = sessionManager;
    }

    [HttpPut("start")]
    public async Task<StartSessionResult> Start(string contactName, CancellationToken cancellationToken = default)
    {
        // The manager's boolean is passed through unchanged as Success.
        bool result = await _sessionManager.Start(contactName);

        return new StartSessionResult(result);
    }

    [HttpPut("stop")]
    public async Task<StartSessionResult> Stop(CancellationToken cancellationToken = default)
    {
        bool result = await _sessionManager.Stop();

        return new StartSessionResult(result);
    }
}
