/*
 * Holds one process-wide configuration for the native Evolis SDK log behind a lock. Apply parses
 * the requested level and opens a timestamped file on first use. On later calls it only lowers the
 * level's enum value. CheckRollover, called repeatedly, at most once a minute opens a fresh file
 * once the current one reaches the size cap. Each new file prunes older ones, leaving three files.
 */
using Evolis;
using RALDATIA.Common;

namespace RALDATIA.Integrations.Evolis;

/// <summary>
/// Configure native Evolis SDK log file.
/// </summary>
public static class EvolisSdkLog
{
    public const string DefaultLevel = "DEBUG";

    #region private Constants

    private const string Disabled = "OFF";
    private const string LogsFolderName = "Logs";
    private const string LogFilePrefix = "evolis";
    private const string LogFileExtension = ".log";
    private const int MaxLogFiles = 3;
    /// <summary>
    /// 10 MiB, or 10,485,760 bytes.
    /// </summary>
    private const long MaxLogFileSizeBytes = 10 * 1024 * 1024;
    private static readonly TimeSpan SizeCheckInterval = TimeSpan.FromMinutes(1);

    #endregion private Constants

    /// <summary>
    /// Configure SDK log file and level.
    /// </summary>
    public static void Apply(string? requestedLevel, NLog.Logger logger)
    {
        try
        {
            using (Sync.EnterScope())
            {
                if (!TryParseLevel(requestedLevel, logger, out var level))
                {
                    // An invalid or OFF level only silences console output if nothing has been
                    // applied yet; an active log stays as is.
                    if (_appliedLevel is null)
                    {
                        global::Evolis.Evolis.SetConsoleOutput(false);
                    }

                    return;
                }

                // The smaller enum value wins, so the level only moves one way: applied 3 and
                // requested 1 gives 1; applied 1 and requested 3 stays 1 and returns below.
                var newLevel = _appliedLevel is null ? level : (LogLevel) Math.Min((int) _appliedLevel.Value, (int) level);
                if (_appliedLevel == newLevel)
                {
                    return;
                }

                // The file is opened before SetLogLevel so the SDK has a path before logging
                // starts.
                var isNewFile = _currentPath is null;
                if (isNewFile)
                {
                    StartNewFile(logger);
                }

                global::Evolis.Evolis.SetLogLevel(newLevel);
                _appliedLevel = newLevel;

                if (isNewFile)
                {
                    var version = global::Evolis.Evolis.GetVersion();
                    logger.Info($"Evolis SDK log level set to '{newLevel}'. Log file: '{_currentPath}'. SDK version: {version}.");
                }
                else
                {
                    logger.Info($"Evolis SDK log level raised to '{newLevel}'.");
                }
            }
        }
        catch (Exception ex)
        {
            logger.Warn(ex, "Error configure Evolis SDK log.");
        }
    }

    /// <summary>
    /// Start a new log file when the current one reaches the size limit.
    /// </summary>
    public static void CheckRollover(NLog.Logger logger)
    {
        // A lock-free pre-check keeps frequent calls cheap; it is repeated under the lock because
        // another thread may have rolled over meanwhile.
        if (_currentPath is null || (DateTime.UtcNow - _lastSizeCheckUtc) < SizeCheckInterval)
        {
            return;
        }

        try
        {
            using (Sync.EnterScope())
            {
                if (_currentPath is null || (DateTime.UtcNow - _lastSizeCheckUtc) < SizeCheckInterval)
                {
                    return;
                }
                // Stamped before the size test, so a small or missing file is still checked at
                // most once per interval.
                _lastSizeCheckUtc = DateTime.UtcNow;

                var info = new FileInfo(_currentPath);
                if (!info.Exists || info.Length < MaxLogFileSizeBytes)
                {
                    return;
                }

                var previousPath = _currentPath;
                StartNewFile(logger);
                // Integer division by 1 MiB truncates, so 10.6 MiB reports as 10.
                logger.Info($"Evolis SDK log '{previousPath}' reached {info.Length / 1048576} MB. Continuing in '{_currentPath}'.");
            }
        }
        catch (Exception ex)
        {
            logger.Warn(ex, "Error roll over Evolis SDK log.");
        }
    }

    #region private Methods

    private static bool TryParseLevel(string? requestedLevel, NLog.Logger logger, out LogLevel level)
    {
        level = default;

        if (string.IsNullOrWhiteSpace(requestedLevel) || requestedLevel.Trim().Equals(Disabled, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        // IsDefined rejects numeric strings such as "42", which TryParse would otherwise accept as
        // an undefined value.
        if (Enum.TryParse<LogLevel>(requestedLevel.Trim(), ignoreCase: true, out level) && Enum.IsDefined(typeof(LogLevel), level))
        {
            return true;
        }

        logger.Warn($"Unknown Evolis SDK log level '{requestedLevel}'. Expected one of: {string.Join(", ", Enum.GetNames(typeof(LogLevel)))}, {Disabled}. SDK log is not enabled.");

        return false;
    }

    private static void StartNewFile(NLog.Logger logger)
    {
        var folder = FileHelper.BuildFullPath(LogsFolderName);
        Directory.CreateDirectory(folder);

        _currentPath = BuildFilePath(folder);
        _lastSizeCheckUtc = DateTime.UtcNow;
        global::Evolis.Evolis.SetLogPath(_currentPath);
        global::Evolis.Evolis.SetConsoleOutput(false);

        DeleteOutdatedFiles(folder, logger);
    }

    private static string BuildFilePath(string folder)
    {
        // Local time with a sortable pattern, so name order matches creation order.
        var stamp = DateTime.Now.ToString("yyyy_MM_dd_HHmmss", System.Globalization.CultureInfo.InvariantCulture);
        var path = Path.Combine(folder, $"evolis.{stamp}{LogFileExtension}");

        // On a name collision within the same second, _1, _2 and so on are appended until the name
        // is free.
        for (int suffix = 1; File.Exists(path); suffix++)
        {
            path = Path.Combine(folder, $"{LogFilePrefix}.{stamp}_{suffix}{LogFileExtension}");
        }

        return path;
    }

    private static void DeleteOutdatedFiles(string folder, NLog.Logger logger)
    {
        // The current file is excluded, the rest are sorted newest first by name, and the first
        // two are kept, so three files remain with the current one.
        var outdated = new DirectoryInfo(folder)
            .EnumerateFiles($"{LogFilePrefix}.*{LogFileExtension}", SearchOption.TopDirectoryOnly)
            .Where(x => !string.Equals(x.FullName, _currentPath, StringComparison.OrdinalIgnoreCase))
            .OrderByDescending(x => x.Name, StringComparer.OrdinalIgnoreCase)
            .Skip(MaxLogFiles - 1);

        foreach (var file in outdated)
        {
            try
            {
                file.Delete();
            }
            catch (Exception ex)
            {
                // A failed delete is logged and the remaining files are still processed.
                logger.Warn(ex, $"Error delete outdated Evolis SDK log '{file.FullName}'.");
            }
        }
    }

    #endregion private Methods

    #region private Fields

    /// <summary>
    /// Null until a valid level is first applied.
    /// </summary>
    private static LogLevel? _appliedLevel;
    /// <summary>
    /// Null until the first file is started; CheckRollover does nothing before that.
    /// </summary>
    private static string? _currentPath;
    private static readonly Lock Sync = new();
    private static DateTime _lastSizeCheckUtc;

    #endregion private Fields
}
