using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.Integrations.If6040;
using RALDATIA.Agent.Shared.Models;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Agent.Controllers;

/// <summary>
/// The same operation is also exposed by IntegrationsController at if6040/send-request. Both
/// forward only the body to If6040ClientManager.SendRequest.
/// </summary>
[Route("api/[controller]")]
[ApiController]
public class If6040Controller : ControllerBase
{
    private readonly If6040ClientManager _if6040ClientManager;

    public If6040Controller(If6040ClientManager if6040ClientManager)
    {
        _if6040ClientManager = if6040ClientManager;
    }


    /// <summary>
    /// Sends an HTTP-request to an external system using an intergration component If6040
    /// </summary>
    /// <param name="dto"> Object with the input parameters for the request </param>
    /// <returns> The response to the HTTP-request </returns>
    [HttpPost("send-request")]
    public async Task<If6040SendResponseDto> SendRequest(If6040SendRequestDto dto, CancellationToken cancellationToken)
    {
        // Only dto.Body is sent, and the response content is returned unchanged in Body.
        var responseContent = await _if6040ClientManager.SendRequest(dto.Body, cancellationToken);

        return new If6040SendResponseDto()
        {
            Body = responseContent
        };
    }
}
