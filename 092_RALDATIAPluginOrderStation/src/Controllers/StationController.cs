/*
 * HTTP API for the station's storage locks and its payment terminal, served under api/Station.
 * Device actions delegate to IStationManager or IPaymentsManager and pass the result to
 * DeviceOperationException.ThrowIfNotSuccessful, so a failed result surfaces as that exception.
 * Successful storage actions answer 200 with no body, while payment actions return the terminal
 * data.
 */
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Exceptions;
using RALDATIA.Plugin.OrderStation.Interfaces;
using Microsoft.AspNetCore.Mvc;

namespace RALDATIA.Plugin.OrderStation.Controllers;

[Route("api/[controller]")]
[ApiController]
public class StationController : ControllerBase
{
	private readonly IStationManager _stationManager;
	private readonly IPaymentsManager _paymentsManager;

	public StationController(IStationManager stationManager, IPaymentsManager paymentsManager)
	{
		_stationManager = stationManager;
		_paymentsManager = paymentsManager;
	}
	

	/// <summary>
	/// The storage id comes from the route, and the auto-lock timeout in milliseconds comes from
	/// the body.
	/// </summary>
	[HttpPut("storages/{id}/unlock")]
	public async Task<ActionResult> UnlockStorage(Guid id, [FromBody] UnlockStorageDto data, CancellationToken cancellationToken = default)
	{
		var res = await _stationManager.UnlockStorage(id, data.AutoLockTimeoutMilliseconds);
		DeviceOperationException.ThrowIfNotSuccessful(res);
		return Ok();
	}

	[HttpPut("storages/{id}/lock")]
	public async Task<ActionResult> LockStorage(Guid id, CancellationToken cancellationToken = default)
	{
		var res = await _stationManager.LockStorage(id);
		DeviceOperationException.ThrowIfNotSuccessful(res);
		return Ok();
	}

	[HttpPut("storages/unlock")]
	public async Task<ActionResult> UnlockStorages([FromBody] UnlockStoragesDto dto, CancellationToken cancellationToken = default)
	{
		DeviceOperationResult res;
		// An empty id list selects the overload without ids, and in that case the body's
		// AutoLockTimeoutMilliseconds is not passed on.
		if (dto.StoragesIds.Any())
		{
			res = await _stationManager.UnlockStorages(dto.StoragesIds, dto.AutoLockTimeoutMilliseconds);
		}
		else
		{
			res = await _stationManager.UnlockStorages();
		}
		DeviceOperationException.ThrowIfNotSuccessful(res);
		return Ok();
	}

	[HttpPut("storages/lock")]
	public async Task<ActionResult> LockStorages([FromBody] LockStoragesDto dto, CancellationToken cancellationToken = default)
	{
		DeviceOperationResult res;
		// Same rule as unlocking: no ids means the overload without ids is called.
		if (dto.StoragesIds.Any())
		{
			res = await _stationManager.LockStorages(dto.StoragesIds);
		}
		else
		{
			res = await _stationManager.LockStorages();
		}
		DeviceOperationException.ThrowIfNotSuccessful(res);
		return Ok();
	}
	
	[HttpGet("storages/locksState")]
	public async Task<ActionResult<Dictionary<Guid, RALDATIA.Agent.Shared.Models.LockStateDto>>> GetStoragesLocksState(CancellationToken cancellationToken = default)
	{
		// Returns the manager's lock states, keyed by storage id, unchanged.
		Dictionary<Guid, RALDATIA.Agent.Shared.Models.LockStateDto> res = await _stationManager.GetStoragesLocksState();
		return Ok(res);	
	} 
	
	/// <summary>
	/// instanceName comes from the query string and may be omitted. After the success check, Data
	/// is returned as the response body.
	/// </summary>
	[HttpPost("endOfDay")]
	public async Task<PaymentTerminalResponse> EndOfDay([FromBody] EndOfDayDto dto, string? instanceName = null, CancellationToken cancellationToken = default)
	{
		DeviceOperationResult<PaymentTerminalResponse> res = await _paymentsManager.EndOfDay(instanceName, cancellationToken);
		DeviceOperationException.ThrowIfNotSuccessful(res);
		return res.Data!;
	}

	[HttpPost("pay")]
	public async Task<PaymentTerminalResponse> Pay([FromBody] PayDto dto, string? terminalInstanceName = null, string? printerInstanceName = null, CancellationToken cancellationToken = default)
	{

		// Only Amount is read from the body. Terminal and printer instance names are optional
		// query values and are null when omitted.
		DeviceOperationResult<PaymentResponse> res = await _paymentsManager.Pay(terminalInstanceName, printerInstanceName, dto.Amount, cancellationToken);
		DeviceOperationException.ThrowIfNotSuccessful(res);
		return res.Data!;

	}

	[HttpPost("abort")]
	public bool Abort(CancellationToken cancellationToken = default)
	{
		// Synchronous: returns the manager's abort result directly as the boolean response.
		return _paymentsManager.PaymentAbort();
	}
}
