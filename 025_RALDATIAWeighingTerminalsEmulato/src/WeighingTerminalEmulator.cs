/*
 * Emulates a weighing terminal that reports whatever weight WeightKg holds, and every overridden
 * operation returns success. Initialization copies the configured kilograms from Options into
 * WeightKg, whose setter goes through SetProperty. Plain weight reads return that value scaled by
 * 1000. Each stable read also increments a counter and returns it as the alibi number.
 */
using System.Threading.Tasks;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Devices.Shared.Models;

namespace RALDATIA.WeighingTerminals.Emulator;

public class WeighingTerminalEmulator : WeighingTerminalDevice<Options>, IWeighingTerminalEmulator, IWeighingTerminal, IDevice
{
	private int _operationIndex;

	private long _weightKg;

	public override string ManufacturerName => "Emulator";

	public override string ModelName => "Weighing Terminal";

	public long WeightKg
	{
		get
		{
			return _weightKg;
		}
		set
		{
			SetProperty(ref _weightKg, value, null, null, "WeightKg");
		}
	}

	protected override Task<DeviceOperationResult> InitializeImplementation()
	{
		WeightKg = base.Options.WeightKg;
		return Task.FromResult(new DeviceOperationResult(isSuccessful: true));
	}

	protected override Task<DeviceOperationResult> CheckInt()
	{
		return Task.FromResult(new DeviceOperationResult(isSuccessful: true));
	}

	protected override Task<DeviceOperationResult<long>> GetWeighImplementation()
	{
		// The value is scaled by 1000, so the default 5000 kg is returned as 5000000.
		return Task.FromResult(new DeviceOperationResult<long>(WeightKg * 1000, isSuccessful: true));
	}

	protected override Task<DeviceOperationResult<StableWeight>> GetStableWeighImplementation()
	{
		// The counter is incremented before use, so the first alibi number is "1".
		_operationIndex++;
		return Task.FromResult(new DeviceOperationResult<StableWeight>(new StableWeight
		{
			Weight = WeightKg * 1000,
			AlibiNumber = _operationIndex.ToString()
		}, isSuccessful: true));
	}
}
