/*
 * Keeps one SDK connection per printer key and lets one operation at a time use it through a
 * semaphore gate. Acquire takes the gate, first applies any pending close or reopen request, then
 * opens lazily with device name resolution and a doubling retry delay, and hands back a
 * ConnectionScope that releases the gate when disposed. The scopes report return codes and offline
 * readings back here, and these only set flags that the next Acquire acts on. Devices hold leases,
 * and the last released lease closes the connection. Tray values are cached per Generation, so a
 * reopening discards them.
 */
using Evolis;
using RALDATIA.Common;
using NLog;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace RALDATIA.Integrations.Evolis
{
    /// <summary>
    /// Shared access to the <b>one</b> root SDK connection of a single Evolis printer.
    /// The root connection reuse needs an exclusive access across handlers.
    /// </summary>
    internal sealed class EvolisPrinterConnection
    {
        /// <summary>
        /// Shown by Name while no name is configured and none is resolved yet; also stands in for
        /// an unknown holder in the busy message.
        /// </summary>
        private const string UnknownName = "<unknown>";

        private readonly string _configuredName;
        /// <summary>
        /// The same SDK object is opened and closed again on every reopening; it is never replaced.
        /// </summary>
        private readonly Connection _connection = new Connection();
        /// <summary>
        /// The last tray value that was set successfully for each kind. It is cleared by both Open
        /// and CloseInternal.
        /// </summary>
        private readonly Dictionary<TrayKind, int> _trays = new Dictionary<TrayKind, int>();
        /// <summary>
        /// Locked on itself, because leases are added and released outside the gate.
        /// </summary>
        private readonly HashSet<object> _owners = new HashSet<object>();
        private readonly SemaphoreSlim _gate = AsyncLock.CreateLockObject();

        private EvolisConnectionSettings _settings = new EvolisConnectionSettings();
        private string _resolvedName;

        private bool _opened;
        /// <summary>
        /// Consecutive failed openings. Fail uses it for the doubling delay, and Open resets it to
        /// zero.
        /// </summary>
        private int _openFailures;
        /// <summary>
        /// Consecutive offline state readings. A reopen is requested when the count reaches
        /// OffStateThreshold.
        /// </summary>
        private int _offStateReadings;
        /// <summary>
        /// MinValue means no wait. Acquire does not try to open before this time.
        /// </summary>
        private DateTime _retryOpenAfterUtc = DateTime.MinValue;
        private string _lastError;
        /// <summary>
        /// The last warning written by ReportOnce, so an identical repeated failure is logged once.
        /// Open clears it.
        /// </summary>
        private string _reportedError;
        /// <summary>
        /// Both flags are only consumed by Acquire while it holds the gate.
        /// </summary>
        private bool _reopenRequested;
        private bool _closeRequested;

        // The holder of the access and how long it holds it, for diagnostic reports when another holder waits.
        private string _holder;
        /// <summary>
        /// Set when the gate is taken. The busy message measures the holding time from here.
        /// </summary>
        private DateTime _holderSinceUtc;

        public EvolisPrinterConnection(string configuredName)
        {
            _configuredName = configuredName;
        }

        /// <summary>
        /// Incremented on every (re)opening. It is used to
        /// detect that stored tray values belong to the previous connection.
        /// </summary>
        public int Generation { get; private set; }

        /// <summary>
        /// The SDK device name wins once resolved. An empty configured name with nothing resolved
        /// gives the unknown placeholder.
        /// </summary>
        public string Name => _resolvedName ?? (string.IsNullOrEmpty(_configuredName) ? UnknownName : _configuredName);

        /// <summary>
        /// The connection mode. It is taken from the options given to the <see cref="EvolisDevice"/>.
        /// </summary>
        public bool KeepConnectionAlive => _settings.KeepConnectionAlive;

        /// <summary>
        /// Applies the settings. Called by every <see cref="EvolisDevice.Configure"/>.
        /// </summary>
        public void Configure(EvolisConnectionSettings settings)
        {
            // The whole object is replaced, so the last Configure among devices sharing this
            // instance wins.
            _settings = settings;
        }

        /// <summary>
        /// Adds an owner (an <see cref="EvolisDevice"/> activation).
        /// </summary>
        public void AddLease(object owner)
        {
            lock (_owners)
            {
                _owners.Add(owner);
            }
        }

        /// <summary>
        /// Removes the <paramref name="owner"/> and closes the connection with the last one.
        /// </summary>
        public void ReleaseLease(object owner, Logger logger)
        {
            lock (_owners)
            {
                // Stops on an unknown or repeated owner, or while other owners remain; only the
                // last removal goes on to close.
                if (!_owners.Remove(owner) || _owners.Count > 0)
                {
                    return;
                }
            }

            // An operation may still hold the access,
            // wait until it has completed instead of reporting that it is busy.
            if (_gate.Wait(_settings.CloseWaitMs))
            {
                // The gate was obtained within CloseWaitMs, so the close cannot run under a
                // running operation.
                try
                {
                    CloseInternal(logger);
                }
                finally
                {
                    _gate.Release();
                }
            }
            else
            {
                // The next Acquire closes first and then, since the connection is no longer
                // opened, tries to open it again.
                _closeRequested = true;
                logger.Warn($"Evolis printer '{Name}' is busy, its connection will be closed on the next operation.");
            }
        }

        /// <summary>
        /// Takes the exclusive access to the connection and returns it, or reports why it cannot.
        /// </summary>
        public ConnectionScope Acquire(Logger logger, int lockTimeoutMs, string operation)
        {
            // The Busy scope does not own the gate, so disposing it releases nothing.
            if (!_gate.Wait(lockTimeoutMs))
            {
                // If the holder took the gate 2500 ms ago, the message reports 2500 ms.
                var busyMs = (int)(DateTime.UtcNow - _holderSinceUtc).TotalMilliseconds;
                return ConnectionScope.Busy(
                    $"Evolis printer '{Name}' is busy: '{operation}' waited {lockTimeoutMs} ms, " +
                    $"'{_holder ?? UnknownName}' has been holding it for {busyMs} ms.");
            }

            _holder = operation;
            _holderSinceUtc = DateTime.UtcNow;

            try
            {
                EvolisSdkLog.CheckRollover(logger);

                // Pending requests are applied before the opened check, so this operation runs on
                // a fresh opening.
                if (_closeRequested || _reopenRequested)
                {
                    CloseInternal(logger);
                    _closeRequested = false;
                    _reopenRequested = false;
                }

                if (_opened)
                {
                    return new ConnectionScope(this, _connection, logger);
                }

                // The NotConnected scope still owns the gate, and the caller must dispose it. With
                // 4.2 s remaining, waitSec is 4 + 1 = 5.
                if (DateTime.UtcNow < _retryOpenAfterUtc)
                {
                    var waitSec = (int)(_retryOpenAfterUtc - DateTime.UtcNow).TotalSeconds + 1;
                    return ConnectionScope.NotConnected(this, logger,
                        $"{_lastError} Next connection attempt in {waitSec} s.");
                }

                // The SDK is called only when the retry window has passed.
                return TryOpen(logger)
                    ? new ConnectionScope(this, _connection, logger)
                    : ConnectionScope.NotConnected(this, logger, _lastError);
            }
            catch (Exception ex)
            {
                // Dispose is not called when the constructor raises,
                // the access would be locked forever.
                ReleaseGate(false, logger);
                logger.Error(ex, $"Error acquire the connection to Evolis printer '{Name}'.");
                // The gate is already released above, so the exception leaves no lock behind.
                throw;
            }
        }

        /// <summary>
        /// Releases the access of the <see cref="ConnectionScope"/> and closes the connection if needed.
        /// </summary>
        internal void ReleaseGate(bool close, Logger logger)
        {
            try
            {
                // The close argument is the opposite of KeepConnectionAlive when a scope is
                // disposed. The finally block releases the gate even if closing throws.
                if (close)
                {
                    CloseInternal(logger);
                }
            }
            finally
            {
                _holder = null;
                _gate.Release();
            }
        }

        internal void ReportReturnCode(global::Evolis.ReturnCode code)
        {
            // A successful call ends any series of offline readings.
            if (code == global::Evolis.ReturnCode.OK)
            {
                _offStateReadings = 0;
                return;
            }

            // Printer faults keep the connection; only link failures lead to a reopen.
            if (!EvolisReturnCodes.IsLinkFailure(code))
            {
                return;
            }

            // The reopen happens on the next Acquire, so the current scope keeps using the
            // connection until it is disposed.
            _reopenRequested = true;
            _lastError = $"Communication with Evolis printer '{Name}' lost. Return code: {code}.";
        }

        internal void ReportHealthy()
        {
            _offStateReadings = 0;
        }

        internal void ReportOffline()
        {
            // With a threshold of 3, the first two readings return here. The third resets the
            // count and requests a reopen.
            if (++_offStateReadings < _settings.OffStateThreshold)
            {
                return;
            }

            _offStateReadings = 0;
            _reopenRequested = true;
        }

        internal bool TryGetTray(int generation, TrayKind kind, out int value)
        {
            value = 0;
            // A scope from before a reopening gets no value: a scope of generation 2 reads nothing
            // once Generation is 3.
            return generation == Generation && _trays.TryGetValue(kind, out value);
        }

        internal void SetTray(int generation, TrayKind kind, int value)
        {
            // A write from a scope of an older generation is dropped, so it cannot mark the new
            // connection.
            if (generation == Generation)
            {
                _trays[kind] = value;
            }
        }

        internal void InvalidateTray(TrayKind kind)
        {
            // Removes the value regardless of generation.
            _trays.Remove(kind);
        }

        private bool TryOpen(Logger logger)
        {
            // The name is resolved only once and reused on later openings.
            if (_resolvedName == null && !TryResolveName(logger, out var resolveError))
            {
                return Fail(logger, resolveError);
            }

            if (Open(logger, _resolvedName))
            {
                return true;
            }

            // The device name can change between sessions, resolve it again once
            // before reporting a failure.
            var lastName = _resolvedName;
            // Cleared so that TryResolveName can pick the device again.
            _resolvedName = null;

            // The second opening is tried only if resolution gives a different name, because the
            // same name already failed. If resolution fails, the name stays null and the next
            // TryOpen resolves again.
            if (TryResolveName(logger, out _) && _resolvedName != lastName && Open(logger, _resolvedName))
            {
                return true;
            }

            // The message uses the newest known name, falling back to the configured name and then
            // the placeholder.
            return Fail(logger, $"Error open Evolis printer '{_resolvedName ?? lastName ?? _configuredName ?? UnknownName}'. " +
                $"Last error: {_connection.GetLastError()}.");
        }

        private bool Open(Logger logger, string deviceName)
        {
            // An empty name never reaches the SDK.
            if (string.IsNullOrEmpty(deviceName) || !_connection.Open(deviceName, OpenMode.Direct))
            {
                return false;
            }

            _opened = true;
            // The increment makes the tray values of earlier scopes stale; the retry state is
            // reset with it.
            Generation++;
            _trays.Clear();
            _openFailures = 0;
            _offStateReadings = 0;
            _retryOpenAfterUtc = DateTime.MinValue;
            _lastError = null;
            _reportedError = null;

            logger.Info($"Evolis printer '{deviceName}' connection opened. Generation: {Generation}.");
            return true;
        }

        private bool TryResolveName(Logger logger, out string error)
        {
            error = null;

            var devices = global::Evolis.Evolis.GetDevices();
            if (devices == null || devices.Count == 0)
            {
                error = "No Evolis devices are found in the system.";
                return false;
            }

            if (string.IsNullOrEmpty(_configuredName))
            {
                // With no configured name, the first device in the list is used.
                _resolvedName = devices[0].name;
                logger.Info("PrinterName option is not defined. Use first device: " + _resolvedName);
                return true;
            }

            // A substring match: configured "P2" matches a device named "Printer P2 USB".
            var name = devices.FirstOrDefault(x => x.name != null && x.name.Contains(_configuredName)).name;

            if (string.IsNullOrEmpty(name))
            {
                error = "Evolis printer '" + _configuredName + "' is not found in the system.";
                return false;
            }

            _resolvedName = name;

            // A log entry is written only when the resolved name differs from the configured one.
            if (name != _configuredName)
            {
                logger.Info("Use device: " + name);
            }

            return true;
        }

        private bool Fail(Logger logger, string message)
        {
            // With the defaults of 5000 and 60000 ms, failures 1 to 5 wait 5, 10, 20, 40 and then
            // 60 s, the cap.
            _openFailures++;

            var delayMs = _settings.NextReconnectDelayMs(_openFailures);
            _retryOpenAfterUtc = DateTime.UtcNow.AddMilliseconds(delayMs);
            _lastError = message;

            // The delay is shown in whole seconds. Because it grows, the text changes and is
            // logged each time until the delay reaches the cap.
            ReportOnce(logger, $"{message} Next connection attempt in {delayMs / 1000} s.");
            return false;
        }

        private void ReportOnce(Logger logger, string message)
        {
            if (_reportedError == message)
            {
                return;
            }

            logger.Warn(message);
            _reportedError = message;
        }

        private void CloseInternal(Logger logger)
        {
            // Closing twice has no effect.
            if (!_opened)
            {
                return;
            }

            _connection.Close();
            _opened = false;
            // Generation is not changed here; the next Open increments it.
            _trays.Clear();

            logger.Info($"Evolis printer '{Name}' connection closed.");
        }
    }

    /// <summary>
    /// The connections of the printers, shared by all <see cref="EvolisDevice"/> of one key.
    /// </summary>
    internal static class EvolisPrinterConnections
    {
        /// <summary>
        /// Keys are compared ignoring case, so "P1" and "p1" share one instance.
        /// </summary>
        private static readonly ConcurrentDictionary<string, EvolisPrinterConnection> Connections =
            new ConcurrentDictionary<string, EvolisPrinterConnection>(StringComparer.OrdinalIgnoreCase);

        public static EvolisPrinterConnection Get(string key, string printerName)
        {
            // A null key maps to the empty key. The printerName is used only when the instance is
            // created; a later caller with the same key gets the existing instance and its name.
            return Connections.GetOrAdd(key ?? string.Empty, _ => new EvolisPrinterConnection(printerName));
        }
    }
}
