/*
 * Exposes the parking manager over HTTP under api/Parking: reading the last entrance license
 * plate, scheduling a delayed replay of it, and cancelling a pending replay. Each action delegates
 * straight to the injected singleton ParkingManager.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Plugin.Parking;

[Route("api/[controller]")]
[ApiController]
public class ParkingController : ControllerBase
{
    private readonly ParkingManager _parkingManager;

    public ParkingController(ParkingManager parkingManager)
    {
        _parkingManager = parkingManager;
    }

    [HttpGet("last-license-plate")]
    [ProducesResponseType(typeof(EntranceLicensePlateDto), StatusCodes.Status200OK)]
    public ActionResult<EntranceLicensePlateDto> GetEntranceLicensePlate()
    {
        // A null plate is returned as an empty DTO with status 200, not as a 404.
        return Ok(_parkingManager.GetEntranceLicensePlate() ?? new());
    }

    [HttpPost("replay-last-license-plate/{delaySeconds:int}")]
    [ProducesResponseType(typeof(ScheduledLicensePlateReplayDto), StatusCodes.Status202Accepted)]
    public Task<ActionResult<ScheduledLicensePlateReplayDto>> ReplayLastLicensePlate(int delaySeconds)
    {
        return Task.FromResult<ActionResult<ScheduledLicensePlateReplayDto>>(Accepted(_parkingManager.ScheduleLastLicensePlateReplay(delaySeconds)));
    }

    [HttpDelete("replay-last-license-plate")]
    public ActionResult CancelReplayLastLicensePlate()
    {
        // Returns 200 when the manager reports that a pending replay was cancelled, and 204 when
        // it reports false.
        return _parkingManager.CancelPendingReplay()
            ? Ok()
            : NoContent();
    }
}
