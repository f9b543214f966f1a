/*
 * Shared types for the Evolis integration: connection-scope outcomes, device settings and tray
 * identifiers.
 */
namespace RALDATIA.Integrations.Evolis;

public enum ConnectionScopeStatus
{
    Open,
    Busy,
    NotConnected,
    // Names used by 067 (Disconnected) and 114 (Timeout, a lock wait that ran out).
    Disconnected = NotConnected,
    Timeout = Busy,
}

public interface IEvolisDeviceOptions
{
    string PrinterName { get; }
    string? SdkLogLevel { get; }

    bool KeepConnectionAlive { get; }
    bool ShareConnection { get; }

    int ReconnectInitialDelayMs { get; }
    int ReconnectMaxDelayMs { get; }
    int OperationLockTimeoutMs { get; }
    int CheckLockTimeoutMs { get; }
    int OffStateThreshold { get; }
    int TrayRetryCount { get; }
    int TrayRetryDelayMs { get; }
}

public enum TrayKind
{
    Input,
    Output,
    Error
}
