/*
 * Opens and closes numbered locks by writing to outputs of an input/output module that the device
 * manager finds by name: false locks and true unlocks. Initialization resets a per-port auto-lock
 * deadline array and starts a background polling loop. Timed unlocks either use the module's own
 * auto-reset or record a deadline that the loop later enforces by calling Lock. Release cancels
 * the loop through the token source that Initialize creates.
 */
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Extensions;
using RALDATIA.Devices.Shared.Interfaces;
using NLog;
using PubSub;
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using JetBrains.Annotations;

namespace RALDATIA.Locks.L01
{
    /// <summary>
    /// Exported through MEF as an IDeviceType, which ties the fixed Id to the L01 class.
    /// </summary>
    [Export(typeof(IDeviceType))]
    public class L01Type: IDeviceType
    {
        public Guid Id => new Guid("201D74EB-3219-4020-8120-8363DD8A60BB");

        public Type Type => typeof(L01);
    }

    public class L01 : LockDevice<Options>
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private readonly IDeviceManager _deviceManager;
        /// <summary>
        /// Per-port time, indexed from 0, after which the loop relocks the port; MaxValue means
        /// nothing is pending.
        /// </summary>
        private DateTime[] _lockDateTime;
        private CancellationTokenSource _cancellationTokenSource;

        public override string ManufacturerName => "GalraNo";

        public override string ModelName => "L01";

        protected sealed override int PortsCount => Options.PortsCount;

        public L01([NotNull] ISubscriber subscriber, [NotNull] IDeviceManager deviceManager)
            : base(subscriber)
        {
            _deviceManager = deviceManager;
        }

        protected override async Task<DeviceOperationResult> InitializeImplementation()
        {
            // MinValue is already past, so the loop's first pass after the device becomes Ready
            // locks every port once and then parks it at MaxValue.
            _lockDateTime = new DateTime[PortsCount];
            for (var i = 0; i < PortsCount; i++)
            {
                _lockDateTime[i] = DateTime.MinValue;
            }

            // On reinitialization the previous loop is signalled to stop before a new one is
            // started.
            if (_cancellationTokenSource != null)
            {
                await _cancellationTokenSource.CancelAsync();
                _cancellationTokenSource.Dispose();
            }

            _cancellationTokenSource = new CancellationTokenSource();
            // LockLocksThread is async void, so this await ends once the loop reaches its first
            // await, and the loop keeps running in the background.
            await Task.Run(() => LockLocksThread(_cancellationTokenSource.Token));

            return await base.InitializeImplementation();
        }

        public override Task<DeviceOperationResult> Release()
        {
            _cancellationTokenSource.Cancel();
            _cancellationTokenSource = null;
            return base.Release();
        }

        protected override Task<DeviceOperationResult> CheckInt()
        {
            // A null result from FindInputOutput counts as failure, whereas Lock and UnLock call
            // GetInputOutput.
            var module = _deviceManager.FindInputOutput(Options.InputOutputModuleName);
            return Task.FromResult(module != null ? new DeviceOperationResult(true) : new DeviceOperationResult(false, "InputOutput module not found."));
        }

        public override async Task<DeviceOperationResult> Lock(int number)
        {
            if (!CheckPortNumber(number))
            {
                return new DeviceOperationResult(false, "Port number is invalid.");
            }

            var module = _deviceManager.GetInputOutput(Options.InputOutputModuleName);
            // Callers number ports from 1, so port 3 drives output 2; base.Lock runs only if the
            // output write succeeded.
            var res = await module.Output((byte)(number - 1), false);
            if (!res.IsSuccessful)
            {
                return res;
            }

            return await base.Lock(number);
        }

        public override async Task<DeviceOperationResult> UnLock(int number)
        {
            if (!CheckPortNumber(number))
            {
                return new DeviceOperationResult(false, "Port number is invalid.");
            }

            var module = _deviceManager.GetInputOutput(Options.InputOutputModuleName);
            var res = await module.Output((byte)(number - 1), true);
            if (!res.IsSuccessful)
            {
                return res;
            }

            return await base.UnLock(number);
        }

        public override async Task<DeviceOperationResult> UnLock(int number, int autoLockTime)
        {
            // A zero or negative delay falls back to AutoLockMs, so UnLock(2, 0) with default
            // options relocks after 5000 ms.
            autoLockTime = autoLockTime > 0 ? autoLockTime : Options.AutoLockMs;

            if (!CheckPortNumber(number))
            {
                return new DeviceOperationResult(false, "Port number is invalid.");
            }

            var portNumber = (byte)(number - 1);

            var module = _deviceManager.GetInputOutput(Options.InputOutputModuleName);

            // The module's own auto-reset result is returned as is, with no deadline recorded and
            // no call to base.UnLock.
            if (module.IsOutputWithAutoResetSupported)
            {
                return await module.OutputWithAutoReset(portNumber, true, autoLockTime);
            }

            var res = await module.Output(portNumber, true);
            if (!res.IsSuccessful)
            {
                return res;
            }
            // The deadline is set only after a successful write: unlocking at 12:00:00.000 with
            // 5000 ms gives 12:00:05.000, and the loop relocks on its first 500 ms pass after
            // that.
            _lockDateTime[portNumber] = DateTime.Now.AddMilliseconds(autoLockTime);

            return await base.UnLock(number);
        }

        /// <summary>
        /// Reports success for any port without reading the module.
        /// </summary>
        public override Task<DeviceOperationResult> CheckLock(int number)
        {
            return Task.FromResult(new DeviceOperationResult(true));
        }

        private async void LockLocksThread(CancellationToken cancellationToken)
        {
            while (true)
            {
                if (cancellationToken.IsCancellationRequested)
                {
                    break;
                }

                try
                {
                    // While this check fails, ports are skipped but their deadlines are kept, so
                    // expired ones fire once the device is ready.
                    if (_deviceManager.DevicesLoaded && State == DeviceState.Ready)
                    {
                        for (var i = 0; i < PortsCount; i++)
                        {
                            if (DateTime.Now > _lockDateTime[i])
                            {
                                try
                                {
                                    // The deadline is captured before the awaited Lock, so a newer
                                    // deadline written meanwhile by a timed UnLock is kept. A
                                    // failed Lock still moves the deadline to MaxValue, so it is
                                    // not retried.
                                    var deadline = _lockDateTime[i];
                                    var res = await Lock(i + 1);
                                    if (!res.IsSuccessful)
                                    {
                                        _logger.Warn($"Error lock. Message: {res.Message}");
                                    }
                                    if (_lockDateTime[i] == deadline)
                                    {
                                        _lockDateTime[i] = DateTime.MaxValue;
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // An exception on one port is logged and the loop goes on to
                                    // the next port.
                                    _logger.Error(ex, $"Error lock. Message: {ex.Message}");
                                }
                            }
                        }
                    }

                    // Cancelling the token makes this delay throw TaskCanceledException, which
                    // ends the loop.
                    await Task.Delay(500, cancellationToken);
                }
                catch (TaskCanceledException)
                {
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Read from XML attributes; PortsCount sizes the deadline array at initialization.
    /// </summary>
    public class Options : LockOptions
    {
        [XmlAttribute]
        public int PortsCount { get; set; } = 10;

        [XmlAttribute]
        public string InputOutputModuleName { get; set; }

        [XmlAttribute]
        public int AutoLockMs { get; set; } = 5000;
    }
}
