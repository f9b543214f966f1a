/*
 * Exposes a single POST endpoint that logs in to the external ASIP system through AsipHelper. It
 * passes the URL, last name and ID card from the request body, together with the request's
 * cancellation token, and returns the helper's AsipLoginResultDto unchanged.
 */
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Services.Integrations;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers;

[Route("api/[controller]")]
[ApiController]
public class CustomizationsController : ControllerBase
{
    private readonly AsipHelper _asipHelper;

    public CustomizationsController(AsipHelper asipHelper)
    {
        _asipHelper = asipHelper;
    }

    /// <summary>
    /// Выполнить авторизацию во внешней системе ASIP
    /// </summary>
    /// <param name="request"></param>
    /// <param name="cancellationToken"></param>
    /// <returns><see cref="AsipLoginResultDto"/></returns>
    [HttpPost("asip-login")]
    public async Task<AsipLoginResultDto> AsipLogin(
        AsipLoginRequestDto request,
        CancellationToken cancellationToken)
    {
        // The cancellation token bound by ASP.NET Core is forwarded, so an aborted HTTP request
        // can cancel the outgoing login.
        return await _asipHelper.Login(
            request.Url,
            request.LastName,
            request.IdCard,
            cancellationToken);
    }
}
