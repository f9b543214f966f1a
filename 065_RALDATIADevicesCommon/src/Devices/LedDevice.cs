/*
 * Base class for multi-port LEDs. It records, per port, when each one was switched on and the last
 * colour set, and it leaves the hardware work to OnImplementation and OffImplementation in
 * subclasses. Initialize sizes the per-port arrays from PortsCount and starts a background loop.
 * Once a second, that loop turns off any port listed in the options that has stayed on longer than
 * AutoTurnOffInSeconds. A blinking On returns at once and runs a timed on/off sequence on the
 * thread pool. Off shows a port's configured default colour instead of going dark when one is set.
 * Initialize must run before any port call, because the arrays do not exist until then.
 */
using System.Drawing;
using RALDATIA.Devices.Shared.Interfaces;
using NLog;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Shared;

#pragma warning disable CS4014

namespace RALDATIA.Devices.Common.Devices
{
    public abstract class LedDevice<T> : DeviceBase<T>, ILed where T : LedOptions, new()
    {
        /// <summary>
        /// Marker stored before a port is first switched, kept apart from MinValue, which means
        /// switched off. IsOnLastState treats both as off. The auto-off loop only skips MinValue,
        /// so it sees each configured port still holding this marker as long overdue and calls Off
        /// on it at its first check.
        /// </summary>
        private readonly DateTime _initialLastStateOnValue = new(2000, 1, 1);
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// UTC time each port was last switched on, or MinValue after Off. The index is the port
        /// number minus one.
        /// </summary>
        private DateTime[] _lastStateOn;
        /// <summary>
        /// Colour from the last coloured On call; BlinkThread reads it when a sequence starts.
        /// </summary>
        private Color[] _lastColor;
        /// <summary>
        /// Stops the auto-off loop; a new one is made on every Initialize.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// One slot per port, used only by blink sequences so that a new blink can stop the
        /// previous one.
        /// </summary>
        private CancellationTokenSource[] _cancellationTokenSourceBlink;

        public override DeviceFunctionalClass FunctionalClass => DeviceFunctionalClass.Led;

        /// <summary>
        /// Valid port numbers run from 1 to this count.
        /// </summary>
        protected abstract int PortsCount { get; }

        public override async Task<DeviceOperationResult> Initialize()
        {
            _lastStateOn = new DateTime[PortsCount];
            for (var i = 0; i < PortsCount; i++)
            {
                _lastStateOn[i] = _initialLastStateOnValue;
            }

            _lastColor = new Color[PortsCount];
            _cancellationTokenSourceBlink = new CancellationTokenSource[PortsCount];

            // Ports stays null after XML loading when the Ports element is absent; an empty array
            // keeps the LINQ in Off and AutoOffThread working.
            Options.Ports ??= [];

            // A repeated Initialize stops the earlier auto-off loop before starting another.
            if (_cancellationTokenSource != null)
            {
                await _cancellationTokenSource.CancelAsync();
                _cancellationTokenSource.Dispose();
            }

            _cancellationTokenSource = new CancellationTokenSource();
            // Nothing awaits this work item, so exceptions are logged here instead of being lost.
            ThreadPool.QueueUserWorkItem(async _ =>
            {
                try
                {
                    await AutoOffThread(_cancellationTokenSource.Token);
                }
                catch (Exception exc)
                {
                    _logger.Error(exc, "Exception in a auto off thread.");
                }
            });

            return await base.Initialize();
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

        public bool IsOnLastState(int number)
        {
            // True only while the port has been switched on since its last Off, meaning it holds
            // neither MinValue nor the initial marker.
            return CheckPortNumber(number) && (_lastStateOn[number - 1] != DateTime.MinValue && _lastStateOn[number - 1] != _initialLastStateOnValue);
        }

        public Color LastColor(int number)
        {
            // An invalid port number gives Black after logging.
            return CheckPortNumber(number) ? _lastColor[number - 1] : Color.Black;
        }

        /// <summary>
        /// The base version only records the on time and reaches no hardware; subclasses override
        /// it.
        /// </summary>
        public virtual Task<DeviceOperationResult> On(int number)
        {
            SetLastStateOn(number, true);

            return Task.FromResult(new DeviceOperationResult(true));
        }

        public Task<DeviceOperationResult> On(int number, string colorString, bool blink)
        {
            // Rebuilding with FromArgb keeps the parsed alpha channel.
            var hexColor = colorString.ToColor();
            var color = Color.FromArgb(hexColor.A, hexColor.R, hexColor.G, hexColor.B);

            return On(number, color, blink);
        }

        public Task<DeviceOperationResult> On(int number, byte red, byte green, byte blue, bool blink)
        {
            // The three-argument FromArgb gives full opacity (alpha 255).
            return On(number, Color.FromArgb(red, green, blue), blink);
        }

        /// <summary>
        /// State and colour are stored before any hardware call. With blink set, success is
        /// returned before the sequence runs, and the sequence's own outcome is never reported.
        /// </summary>
        public Task<DeviceOperationResult> On(int number, Color color, bool blink)
        {
            if (!CheckPortNumber(number))
            {
                return Task.FromResult(new DeviceOperationResult(false));
            }

            SetLastStateOn(number, true);
            var arrayIndex = number - 1;
            _lastColor[arrayIndex] = color;

            if (blink)
            {
                // The previous blink token for this port is cancelled and disposed, so an earlier
                // sequence stops at its next delay and the new one takes over.
                ThreadPool.QueueUserWorkItem(async _ =>
                {
                    try
                    {
                        if (_cancellationTokenSourceBlink[arrayIndex] != null)
                        {
                            await _cancellationTokenSourceBlink[arrayIndex].CancelAsync();
                            _cancellationTokenSourceBlink[arrayIndex].Dispose();
                        }

                        _cancellationTokenSourceBlink[arrayIndex] = new CancellationTokenSource();
                        await BlinkThread(new BlinkThreadData(number, _cancellationTokenSourceBlink[arrayIndex].Token));
                    }
                    catch (Exception exc)
                    {
                        _logger.Error(exc, "Exception in a blink thread.");
                    }
                });

                return Task.FromResult(new DeviceOperationResult(true));
            }

            return OnImplementation(number, color);
        }

        /// <summary>
        /// Default: no hardware action, and the result is success.
        /// </summary>
        protected virtual Task<DeviceOperationResult> OnImplementation(int number, Color color)
        {
            return Task.FromResult(new DeviceOperationResult(true));
        }

        /// <summary>
        /// On stores the current UTC time and off stores MinValue; invalid numbers are only logged.
        /// </summary>
        private void SetLastStateOn(int number, bool on)
        {
            if (CheckPortNumber(number))
            {
                _lastStateOn[number - 1] = on ? DateTime.UtcNow : DateTime.MinValue;
            }
        }

        public async Task<DeviceOperationResult> Off(int number)
        {
            if (!CheckPortNumber(number))
            {
                return new DeviceOperationResult(false);
            }

            // With duplicate entries for one port number, the first one wins.
            var port = Options.Ports.FirstOrDefault(x => x.PortNumber == number);
            // The check is an exact string comparison with "#000000", so "#000" still counts as a
            // default colour. Example: DefaultColor "#00FF00" calls On with that colour, then
            // marks the port off, so the auto-off loop stops firing for it.
            if (port != null && port.DefaultColor != Port.DefaultColorValue)
            {
                var resultOn = await On(number, port.DefaultColor, false);
                if (!resultOn.IsSuccessful)
                {
                    return resultOn;
                }

                // The On call above just stored an on time, so it is cleared here.
                SetLastStateOn(number, false);

                return new DeviceOperationResult(true);
            }

            // The state is cleared before the hardware call, so it reads as off even if
            // OffImplementation fails.
            SetLastStateOn(number, false);

            return await OffImplementation(number);
        }

        protected virtual Task<DeviceOperationResult> OffImplementation(int number)
        {
            return Task.FromResult(new DeviceOperationResult(true));
        }

        /// <summary>
        /// Ports are handled in order 1..PortsCount, and the loop stops at the first failure,
        /// leaving later ports unchanged.
        /// </summary>
        public async Task<DeviceOperationResult> OffAll()
        {
            for (var i = 1; i <= PortsCount; ++i)
            {
                var result = await Off(i);
                if (!result.IsSuccessful)
                {
                    return result;
                }
            }

            return new DeviceOperationResult(true);
        }

        protected bool CheckPortNumber(int number)
        {
            if (number < 1 || number > PortsCount)
            {
                _logger.Error($"Error led port number: {number}");
                return false;
            }

            return true;
        }

        private async Task AutoOffThread(object state)
        {
            var cancellationToken = (CancellationToken)state;

            // Taken once when the loop starts. Ports beyond PortsCount are dropped so that
            // indexing stays in range. If nothing is configured, the loop never runs and no port
            // is ever switched off automatically.
            var checkPorts = Options.Ports.Where(x => x.PortNumber <= PortsCount).ToArray();
            if (!checkPorts.Any())
            {
                return;
            }

            while (true)
            {
                try
                {
                    // The timeout is checked once a second. Example: with AutoTurnOffInSeconds
                    // 300, Off runs at the first check where more than 300 seconds have passed.
                    await Task.Delay(1000, cancellationToken);

                    foreach (var optionsPort in checkPorts)
                    {
                        var dateOn = _lastStateOn[optionsPort.PortNumber - 1];
                        if (dateOn != DateTime.MinValue && (DateTime.UtcNow - dateOn).TotalSeconds > Options.AutoTurnOffInSeconds)
                        {
                            await PerformCompleteOperationSafe(async () => await Off(optionsPort.PortNumber));
                        }
                    }

                    // Task.Delay throws when cancelled; this check catches a cancellation that
                    // arrives while ports are being processed.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }
                }
                catch (TaskCanceledException)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Carries the port number and that port's blink token into BlinkThread.
        /// </summary>
        private class BlinkThreadData(int portNumber, CancellationToken cancellationToken)
        {
            public CancellationToken CancellationToken { get; } = cancellationToken;
            public int PortNumber { get; } = portNumber;
        }

        /// <summary>
        /// The sequence is on 1 s, off 2 s, on 1 s, off 2 s, on 1 s, about 7 s in all. The colour
        /// is read once at the start. It calls the implementation methods directly, so the stored
        /// on time is left alone until the final Off.
        /// </summary>
        private async Task BlinkThread(object state)
        {
            var data = state as BlinkThreadData;
            var cancellationToken = data.CancellationToken;
            var arrayIndex = data.PortNumber - 1;
            var color = _lastColor[arrayIndex];

            try
            {
                await OnImplementation(data.PortNumber, color);
                await Task.Delay(1000, cancellationToken);
                await OffImplementation(data.PortNumber);
                await Task.Delay(2000, cancellationToken);

                await OnImplementation(data.PortNumber, color);
                await Task.Delay(1000, cancellationToken);
                await OffImplementation(data.PortNumber);
                await Task.Delay(2000, cancellationToken);

                await OnImplementation(data.PortNumber, color);
                await Task.Delay(1000, cancellationToken);
            }
            catch (TaskCanceledException)
            {
                // A cancelled sequence returns without calling Off and leaves the LED as it was,
                // for the newer request to handle.
                return;
            }

            // The full Off restores any default colour and clears the on state.
            await Off(data.PortNumber);
        }
    }
}
