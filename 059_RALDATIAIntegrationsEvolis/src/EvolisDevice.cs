using Evolis;
using RALDATIA.Common;
using RALDATIA.Devices.Shared;
using NLog;
using System;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using static Evolis.State;

namespace RALDATIA.Integrations.Evolis
{
    /// <summary>
    /// Access to an Evolis printer for the new handlers.
    /// </summary>
    public class EvolisDevice
    {
        private readonly Logger _logger;
        /// <summary>
        /// The key for a connection that is not shared, so each device instance gets its own.
        /// </summary>
        private readonly string _instanceKey = Guid.NewGuid().ToString();

        private EvolisPrinterConnection _printer;
        private bool _leased;
        private EvolisConnectionSettings _settings = new EvolisConnectionSettings();

        /// <summary>
        /// The report of the printer state is written to the log once for the new state.
        /// </summary>
        private bool _stateReported;
        private MajorState _reportedMajor;
        private MinorState _reportedMinor;

        public EvolisDevice(Logger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Applies the <paramref name="options"/>.
        /// </summary>
        public void Configure(IEvolisDeviceOptions options)
        {
            _settings = EvolisConnectionSettings.From(options);
            EvolisSdkLog.Apply(options?.SdkLogLevel, _logger);

            var printerName = options?.PrinterName;
            // Shared connections are keyed by printer name, case-insensitively. Null options, or
            // no name, share the connection under the empty key.
            var key = options == null || options.ShareConnection ? printerName ?? string.Empty : _instanceKey;
            var printer = EvolisPrinterConnections.Get(key, printerName);

            // On a switch to another connection, the lease on the old one is released before the
            // new one is used.
            if (printer != _printer)
            {
                Close();
                _printer = printer;
            }

            // Every device that shares a connection overwrites its settings, so the last Configure
            // wins.
            printer.Configure(_settings);

            // A device holds at most one lease. Configuring again does not add another.
            if (_leased)
            {
                return;
            }

            printer.AddLease(this);
            _leased = true;
            _logger.Info($"Evolis printer '{printer.Name}' connection mode: {(_settings.KeepConnectionAlive ? "keep alive" : "open per operation")}.");
        }

        /// <summary>
        /// Takes the exclusive access to the connection. The caller must dispose the returned <see cref="ConnectionScope"/>.
        /// </summary>
        public ConnectionScope CreateConnectionScope([CallerMemberName] string operation = null)
        {
            return CreateConnectionScope(_settings.OperationLockTimeoutMs, operation);
        }

        /// <summary>
        /// As <see cref="CreateConnectionScope(string)"/>, but with the given lock timeout.
        /// </summary>
        public ConnectionScope CreateConnectionScope(int lockTimeoutMs, [CallerMemberName] string operation = null)
        {
            // The caller must dispose the scope in every case, including Busy and NotConnected, so
            // the gate is released.
            return Printer.Acquire(_logger, lockTimeoutMs, operation);
        }

        /// <summary>
        /// How long a printer check waits for the connection, in milliseconds.
        /// </summary>
        public int CheckLockTimeoutMs => _settings.CheckLockTimeoutMs;

        /// <summary>
        /// Detach the owner from the printer connection. The connection is closed with the last owner.
        /// </summary>
        public void Close()
        {
            // Safe to call more than once, and before Configure.
            if (!_leased || _printer == null)
            {
                return;
            }

            _leased = false;
            _printer.ReleaseLease(this, _logger);
        }

        /// <summary>
        /// Gets the state and the errors of the printer over the connection of the <paramref name="scope"/>.
        /// </summary>
        public EvolisPrinterState GetPrinterState(ConnectionScope scope)
        {
            if (!scope.IsOpen)
            {
                return EvolisPrinterState.NotReachable(scope.Message);
            }

            // A failed read reports the SDK error. A link failure makes the next Acquire reopen
            // the connection.
            if (!scope.Connection.GetState(out var state))
            {
                var code = scope.ReportFailure();
                return EvolisPrinterState.NotReachable(
                    $"Error get state of Evolis printer '{scope.PrinterName}'. Return code: {code}.");
            }

            var major = state.GetMajorState();
            var minor = state.GetMinorState();

            // Off readings only count toward the threshold. The connection is reopened after
            // OffStateThreshold readings in a row.
            if (major == MajorState.Off || EvolisStates.IsOffline(minor))
            {
                scope.ReportOffline();
                return EvolisPrinterState.NotReachable(
                    $"Evolis printer '{scope.PrinterName}' is offline. Major state: {major}. Minor state: {minor}.");
            }

            scope.ReportHealthy();

            // Busy counts as ready, so a printer that is working still passes CheckReady.
            var ready = major == MajorState.Standby || major == MajorState.Busy;
            // Logged only when the major or minor state changes, so repeated checks do not flood
            // the log.
            ReportStateOnce(major, minor);

            return new EvolisPrinterState(true, ready, major, minor,
                ready ? null : $"Printer error. Major state: {major}. Minor state: {minor}.");
        }

        /// <summary>
        /// Checks that the printer is reachable: the opening succeeds and its state reading works.
        /// The printer does not need to be ready for printing.
        /// </summary>
        public DeviceOperationResult CheckConnection(ConnectionScope scope)
        {
            var state = GetPrinterState(scope);

            return state.Reachable
                ? new DeviceOperationResult(true)
                : new DeviceOperationResult(false, state.Message);
        }

        /// <summary>
        /// Checks that the printer is ready for printing.
        /// </summary>
        public DeviceOperationResult CheckReady(ConnectionScope scope)
        {
            var state = GetPrinterState(scope);

            return state.Reachable && state.Ready
                ? new DeviceOperationResult(true)
                : new DeviceOperationResult(false, state.Message);
        }

        /// <summary>
        /// Selects the input tray, retried until the selection succeeds.
        /// </summary>
        public Task<bool> SetInputTrayAsync(ConnectionScope scope, InputTray tray)
        {
            return SetTrayAsync(scope, TrayKind.Input, tray, connection => connection.SetInputTray(tray));
        }

        /// <inheritdoc cref="SetInputTrayAsync"/>
        public Task<bool> SetOutputTrayAsync(ConnectionScope scope, OutputTray tray)
        {
            return SetTrayAsync(scope, TrayKind.Output, tray, connection => connection.SetOutputTray(tray));
        }

        /// <inheritdoc cref="SetInputTrayAsync"/>
        public Task<bool> SetErrorTrayAsync(ConnectionScope scope, OutputTray tray)
        {
            return SetTrayAsync(scope, TrayKind.Error, tray, connection => connection.SetErrorTray(tray));
        }

        private async Task<bool> SetTrayAsync<T>(ConnectionScope scope, TrayKind kind, T tray,
            Func<Connection, bool> set) where T : struct, Enum
        {
            if (!scope.IsOpen)
            {
                return false;
            }

            var value = Convert.ToInt32(tray);

            // The cached tray is used only if it was set on the same opening of the connection.
            if (scope.TryGetTray(kind, out var current) && current == value)
            {
                _logger.Trace($"{kind} tray is already '{tray}'.");
                return true;
            }

            // TrayRetryCount is at least 1 when it comes from options, so at least one attempt is
            // made.
            for (var attempt = 1; attempt <= _settings.TrayRetryCount; attempt++)
            {
                _logger.Trace($"Try set {kind} tray to '{tray}'. Attempt {attempt}.");

                if (set(scope.Connection))
                {
                    scope.SetTray(kind, value);
                    _logger.Info($"{kind} tray set to '{tray}'.");
                    return true;
                }

                var code = scope.ReportFailure();
                _logger.Warn($"Error set {kind} tray to '{tray}'. Return code: {code}.");

                // The connection is closing, one more attempt cannot succeed or
                // would report the tray against the reopened connection.
                if (EvolisReturnCodes.IsLinkFailure(code))
                {
                    break;
                }

                // No delay follows the last attempt.
                if (attempt < _settings.TrayRetryCount)
                {
                    await Task.Delay(_settings.TrayRetryDelayMs);
                }
            }

            // After a failure the cached value is dropped, so the next call sends the selection
            // again.
            scope.InvalidateTray(kind);
            return false;
        }

        private EvolisPrinterConnection Printer
        {
            get
            {
                if (_printer == null)
                {
                    // Used before any Configure, the device falls back to the default settings and
                    // the shared empty-name connection.
                    Configure(null);
                }

                return _printer;
            }
        }

        private void ReportStateOnce(MajorState major, MinorState minor)
        {
            if (_stateReported && _reportedMajor == major && _reportedMinor == minor)
            {
                return;
            }

            _stateReported = true;
            _reportedMajor = major;
            _reportedMinor = minor;

            if (major == MajorState.Standby)
            {
                _logger.Info($"Evolis printer is ready. Minor state: {minor}.");
            }
            else
            {
                _logger.Warn($"Evolis printer is not ready. Major state: {major}. Minor state: {minor}.");
            }
        }
    }
}
