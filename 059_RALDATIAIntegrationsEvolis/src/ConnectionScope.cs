using RALDATIA.Devices.Shared;
using NLog;
using System;

namespace RALDATIA.Integrations.Evolis
{
    /// <summary>
    /// The exclusive access to the <b>one</b> connection of an Evolis printer.
    /// </summary>
    public sealed class ConnectionScope : IDisposable
    {
        private readonly EvolisPrinterConnection _printer;
        private readonly Logger _logger;
        private readonly bool _gateOwned;

        private bool _disposed;

        /// <summary>
        /// Used only after the gate is taken and the connection is open. Generation is captured
        /// here, so tray values stored through this scope apply only to this opening.
        /// </summary>
        internal ConnectionScope(EvolisPrinterConnection printer, global::Evolis.Connection connection, Logger logger)
        {
            _printer = printer;
            _logger = logger;
            _gateOwned = true;

            Status = ConnectionScopeStatus.Open;
            Connection = connection;
            Generation = printer.Generation;
            PrinterName = printer.Name;
        }

        /// <summary>
        /// The gate flag decides whether Dispose releases the printer gate. It must be true exactly
        /// when the gate was taken, or the semaphore is released twice or never.
        /// </summary>
        private ConnectionScope(EvolisPrinterConnection printer, Logger logger,
            ConnectionScopeStatus status, string message, bool gateOwned)
        {
            _printer = printer;
            _logger = logger;
            _gateOwned = gateOwned;

            Status = status;
            Message = message;
            PrinterName = printer?.Name;
        }

        public ConnectionScopeStatus Status { get; }

        /// <summary>
        /// The connection, if <see cref="ConnectionScopeStatus.Open"/>.
        /// </summary>
        public global::Evolis.Connection Connection { get; }

        public string Message { get; }

        public string PrinterName { get; }

        /// <summary>
        /// The generation of the connection, incremented on every reopening.
        /// It is used to check whether the stored tray values are valid.
        /// </summary>
        public int Generation { get; }

        public bool IsOpen => Status == ConnectionScopeStatus.Open;

        internal static ConnectionScope Busy(string message)
        {
            // A busy scope never took the gate, so it has no printer and Dispose releases nothing.
            return new ConnectionScope(null, null, ConnectionScopeStatus.Busy, message, gateOwned: false);
        }

        internal static ConnectionScope NotConnected(EvolisPrinterConnection printer, Logger logger, string message)
        {
            // The gate is held even though the connection is not open, so disposing this scope
            // must release it.
            return new ConnectionScope(printer, logger, ConnectionScopeStatus.NotConnected, message, gateOwned: true);
        }

        /// <summary>
        /// The operation result for the closed scope.
        /// </summary>
        public DeviceOperationResult Failure()
        {
            // Meant for scopes that are not open. Message explains the failure, and FailReason
            // tells a busy printer apart from other failures.
            return new DeviceOperationResult(false, Message, null, FailReason);
        }

        /// <inheritdoc cref="Failure()"/>
        public DeviceOperationResult<T> Failure<T>()
        {
            return new DeviceOperationResult<T>(default, false, Message, null, FailReason);
        }

        /// <summary>
        /// Reports a failure of an SDK call of this scope to the connection.
        /// </summary>
        public void Report(global::Evolis.ReturnCode code)
        {
            _printer?.ReportReturnCode(code);
        }

        /// <summary>
        /// Reads the last SDK error of the connection, reports it to the connection
        /// and returns it for logging.
        /// </summary>
        public global::Evolis.ReturnCode ReportFailure()
        {
            // A scope that is not open has no connection to query. OK is returned and nothing is
            // reported, so no reopen is requested.
            if (!IsOpen)
            {
                return global::Evolis.ReturnCode.OK;
            }

            var code = Connection.GetLastError();
            _printer.ReportReturnCode(code);
            return code;
        }

        internal void ReportHealthy()
        {
            _printer?.ReportHealthy();
        }

        internal void ReportOffline()
        {
            _printer?.ReportOffline();
        }

        internal bool TryGetTray(TrayKind kind, out int value)
        {
            value = 0;
            // Gives a miss for a scope that is not open, or when the printer has reopened since
            // this scope was created.
            return IsOpen && _printer.TryGetTray(Generation, kind, out value);
        }

        internal void SetTray(TrayKind kind, int value)
        {
            _printer?.SetTray(Generation, kind, value);
        }

        internal void InvalidateTray(TrayKind kind)
        {
            _printer?.InvalidateTray(kind);
        }

        /// <summary>
        /// Busy maps to UnavailableForNow so callers can tell a printer that is only in use from
        /// one that is unreachable.
        /// </summary>
        private DeviceOperationFailReason FailReason =>
            Status == ConnectionScopeStatus.Busy
                ? DeviceOperationFailReason.UnavailableForNow
                : DeviceOperationFailReason.Undefined;

        public void Dispose()
        {
            // Dispose may run more than once. The guard keeps the gate from being released twice.
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (_gateOwned)
            {
                // In per-operation mode the connection is closed each time a scope is released.
                _printer.ReleaseGate(close: !_printer.KeepConnectionAlive, _logger);
            }
        }
    }
}
