namespace RALDATIA.Agent.Shared.Enums;

public enum ProcessExitCode
{
    /// <summary>
    /// If agent can't receive device info during init phase from platform.
    /// </summary>
    Undefined = -30_000,

    /// <summary>
    /// When DeviceInfo response contains some basic info that means device is activated.
    /// Before exit app set state to file and when start app can detect that.
    /// Deactivation due to problem could be started from CustomDevice too.
    /// </summary>
    DeviceDeactivated = -30_001,

    /// <summary>
    /// These negative exit codes sit apart from the usual small process codes.
    /// </summary>
    UpdateInProgress = -30_002,

    /// <summary>
    /// An ordinary exit (Application.Shutdown()): the agent leaves its state as NotRunning and the
    /// watchdog starts it again.
    /// </summary>
    WatchdogReload = 0,

    /// <summary>
    /// Exit that also deletes the downloaded content folders.
    /// </summary>
    CleanUpContentFolders = -30_003,
}
