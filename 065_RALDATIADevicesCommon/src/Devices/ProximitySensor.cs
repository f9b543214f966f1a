/*
 * Base class for proximity sensors that turns raw presence and distance readings from derived
 * classes into an observable "object nearby" flag. Derived code calls SetObjectNearbyPresent, and
 * a present reading outside the optional distance window counts as absent. When ObjectGoneDelayMs
 * is positive, absence is not applied at once: the moment it began is recorded, and a polling loop
 * started by InitializeImplementation clears the flag only after absence has lasted longer than
 * the delay. Re-initializing and Release cancel that loop.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Devices.Shared.Models;

namespace RALDATIA.Devices.Common.Devices;

public abstract class ProximitySensor<T> : DeviceBase<T>, IProximitySensor where T : ProximitySensorOptions, new()
{
    private bool _isObjectNearbyPresentLastState;
    private double? _lastDistance;
    /// <summary>
    /// DateTime.MinValue means no absence is currently being timed.
    /// </summary>
    private DateTime _objectGoneDateTime = DateTime.MinValue;

    private CancellationTokenSource _cancellationTokenSource;

    public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.ProximitySensor;

    public bool IsObjectNearbyPresentLastState
    {
        get => _isObjectNearbyPresentLastState;
        private set => SetProperty(ref _isObjectNearbyPresentLastState, value);
    }

    public double? LastDistance
    {
        get => _lastDistance;
        private set => SetProperty(ref _lastDistance, value);
    }

    protected override async Task<DeviceOperationResult> InitializeImplementation()
    {
        // Stops a loop left by an earlier initialization so that two loops never poll at once.
        if (_cancellationTokenSource != null)
        {
            await _cancellationTokenSource.CancelAsync();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }

        if (Options.ObjectGoneDelayMs > 0)
        {
            _cancellationTokenSource = new CancellationTokenSource();
            RunProcessObjectGone(_cancellationTokenSource.Token);
        }

        return await base.InitializeImplementation();
    }

    private void RunProcessObjectGone(CancellationToken cancellationToken)
    {
        _ = Task.Run(async () => { await ProcessObjectGone(_cancellationTokenSource.Token); }, cancellationToken);
    }

    public override async Task<DeviceOperationResult> Release()
    {
        if (_cancellationTokenSource != null)
        {
            await _cancellationTokenSource.CancelAsync();
            _cancellationTokenSource.Dispose();
            _cancellationTokenSource = null;
        }

        return await base.Release();
    }

    public ProximityProcessingOptions ProcessingOptions { get; set; }

    protected void SetObjectNearbyPresent(bool present, double? distance)
    {
        LastDistance = distance;
        if (!present)
        {
            SetIsObjectNearbyPresentLastStateInternal(present);
            return;
        }

        // Both bounds are exclusive, and a null distance or missing options counts as in range.
        // Example: with DistanceMin 10 and DistanceMax 50, a distance of 30 is present, while 50
        // is treated as absent.
        var inDistanceRange = distance == null
                              || ProcessingOptions == null
                              || ((ProcessingOptions.DistanceMin == null || ProcessingOptions.DistanceMin < distance)
                                  && (ProcessingOptions.DistanceMax == null || ProcessingOptions.DistanceMax > distance));
        SetIsObjectNearbyPresentLastStateInternal(inDistanceRange);
    }

    private void SetIsObjectNearbyPresentLastStateInternal(bool present)
    {
        if (present)
        {
            _objectGoneDateTime = DateTime.MinValue;
        }
        else
        {
            // Only the first absent reading stamps the time, so repeated absent readings do not
            // push the timeout further out.
            if (_objectGoneDateTime == DateTime.MinValue)
            {
                _objectGoneDateTime = DateTime.UtcNow;
            }
        }

        // With a positive delay, the flag is never cleared here; the background loop clears it.
        if (present || Options.ObjectGoneDelayMs <= 0)
        {
            IsObjectNearbyPresentLastState = present;
        }
    }

    private async Task ProcessObjectGone(CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            // Example: with a delay of 500 ms and a 100 ms poll, the flag drops on the first poll
            // after 500 ms of absence, up to about 600 ms after absence began.
            if (IsObjectNearbyPresentLastState && _objectGoneDateTime != DateTime.MinValue && (DateTime.UtcNow - _objectGoneDateTime).TotalMilliseconds > Options.ObjectGoneDelayMs)
            {
                IsObjectNearbyPresentLastState = false;
            }

            await 100.DelayWithTry(cancellationToken);
        }
    }

    public virtual Task<DeviceOperationResult<bool>> GetObjectNearbyPresent()
    {
        if (State != DeviceState.Initialized)
        {
            // Reports false together with a failure message instead of a stale state.
            return Task.FromResult(new DeviceOperationResult<bool>(false, "Device is not initialized"));
        }
        return Task.FromResult(new DeviceOperationResult<bool>(IsObjectNearbyPresentLastState));
    }
}

public class ProximitySensorOptions
{
    [XmlAttribute]
    public int ObjectGoneDelayMs { get; set; }
}
