/*
 * Base class for weighing terminals that wraps the derived-class weight reads. It caches the
 * latest values in observable properties and turns exceptions into failed results. Every failure,
 * whether thrown or returned, sets LastWeight to -1 as a marker. LastAlibiNumber changes only on a
 * successful stable read.
 */
using System;
using System.Threading.Tasks;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Devices.Shared.Models;

namespace RALDATIA.Devices.Common.Devices;

public abstract class WeighingTerminalDevice<T> : DeviceBase<T>, IWeighingTerminal where T : WeighingTerminalOptions, new()
{
    private long _lastWeight;
    private string _lastAlibiNumber;

    protected abstract Task<DeviceOperationResult<long>> GetWeighImplementation();
    protected abstract Task<DeviceOperationResult<StableWeight>> GetStableWeighImplementation();

    public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.WeighingTerminal;

    public long LastWeight
    {
        get => _lastWeight;
        // LastWeightKg is derived from this field, so its change notification is raised through
        // the callback.
        private set => SetProperty(ref _lastWeight, value, () => OnPropertyChanged(nameof(LastWeightKg)));
    }

    public string LastAlibiNumber
    {
        get => _lastAlibiNumber;
        private set => SetProperty(ref _lastAlibiNumber, value);
    }

    /// <summary>
    /// Divides by 1000; for example, 1250 gives 1.25, and the -1 failure marker shows as -0.001.
    /// </summary>
    public double LastWeightKg => _lastWeight / 1000.0;

    public async Task<DeviceOperationResult<long>> GetWeight()
    {
        try
        {
            var res = await GetWeighImplementation();
            if (res.IsSuccessful)
            {
                LastWeight = res.Data;
            }
            else
            {
                LastWeight = -1;
            }

            return res;
        }
        catch (Exception e)
        {
            LastWeight = -1;
            // The exception does not reach the caller; only its message is returned in a failed
            // result.
            return new DeviceOperationResult<long>(false, e.Message);
        }
    }

    public async Task<DeviceOperationResult<StableWeight>> GetStableWeight()
    {
        try
        {
            var res = await GetStableWeighImplementation();
            if (res.IsSuccessful)
            {
                LastWeight = res.Data.Weight;
                LastAlibiNumber = res.Data.AlibiNumber;
            }
            else
            {
                // The alibi number is left at its previous value when a stable read fails.
                LastWeight = -1;
            }

            return res;
        }
        catch (Exception e)
        {
            LastWeight = -1;
            return new DeviceOperationResult<StableWeight>(false, e.Message);
        }
    }
}

public class WeighingTerminalOptions
{

}
