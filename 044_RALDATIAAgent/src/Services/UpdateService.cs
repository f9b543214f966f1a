/*
 * Checks a device management server for newer player and renderer packages, downloads them and
 * installs them, and removes old update packages and installer logs. A background loop, started
 * from the constructor only in online mode, calls GetLatestVersionInfo for each package type,
 * raises NewVersionAvailable and, when the settings and the time window allow it, runs Update.
 * Update downloads into a per-package folder under the updates folder. A player package is handed
 * to the Windows Installer behind a registry guard, and a renderer archive is unpacked over the
 * renderer folder. CleanUpdateFiles reads the same registry guard so it does not delete a package
 * that is still being installed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.Helpers;
using RALDATIA.Agent.GalraNoClient.Models;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.DownloadProgress;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using RALDATIA.Common.Resources;
using RALDATIA.Services.Helpers;
using RALDATIA.UI.Common;
using NLog;

namespace RALDATIA.Agent.Services;

public class UpdateService : IUpdateService, IUpdateStatusProvider
{
    public const string AutoUpdateKey = "Application.AutoUpdate";
    public const bool AutoUpdateDefaultValue = false;
    const string AutoUpdateMinTimeKey = "Application.AutoUpdateMinTime";
    const string AutoUpdateMaxTimeKey = "Application.AutoUpdateMaxTime";
    const string CheckNewVersionIntervalKey = "Application.CheckNewVersionInterval";
    private const int CheckNewVersionIntervalMinValue = 1;
    private const string UpdateGuardTimeoutKey = "Application.UpdateGuardTimeout";
    private const string UpdateFilesMinAgeKey = "Application.UpdateFilesMinAge";

    private readonly IDownloadService _downloadService;
    private readonly IDeviceManagementClient _deviceManagementClient;
    private readonly IRendererVersionManager _rendererVersionManager;
    private readonly IAppSettingsProvider _appSettingsProvider;
    private readonly IUsageService _usageService;
    private readonly Lazy<IHeartBeatService> _heartBeatService;
    /// <summary>
    /// Clamped in the constructor to at least CheckNewVersionIntervalMinValue minutes; it is also
    /// the upper bound of the random start delay in CheckNewVersions.
    /// </summary>
    private readonly TimeSpan _checkNewVersionInterval;
    private readonly TimeSpan _updateGuardTimeout;
    private readonly TimeSpan _updateFilesMinAge;
    public event EventHandler<NewVersionAvailableEventArgs>? NewVersionAvailable;

    /// <summary>
    /// Mirrors the value carried by the last NewVersionAvailable event, so callers that subscribe
    /// late can read the current state.
    /// </summary>
    public bool NewVersionAvailableLastState { get; private set; }
    /// <summary>
    /// Cancels the background check loop and is passed to the server calls in GetLatestVersionInfo;
    /// Shutdown cancels and disposes it.
    /// </summary>
    private readonly CancellationTokenSource _cancellationTokenSource = new();
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public UpdateService(IDownloadService downloadService, IAppSettingsProvider appSettingsProvider,
        IDeviceManagementClient deviceManagementClient, IUsageService usageService,
        Lazy<IHeartBeatService> heartBeatService, IRendererVersionManager rendererVersionManager)
    {
        _downloadService = downloadService;
        _appSettingsProvider = appSettingsProvider;
        _deviceManagementClient = deviceManagementClient;
        _usageService = usageService;
        _heartBeatService = heartBeatService;
        _rendererVersionManager = rendererVersionManager;
        // A configured interval below one minute is raised to one minute. For example, 30 seconds
        // becomes 60 seconds.
        _checkNewVersionInterval =
            appSettingsProvider.GetValueOrDefault(CheckNewVersionIntervalKey, TimeSpan.FromHours(1));
        if (_checkNewVersionInterval.TotalMinutes < CheckNewVersionIntervalMinValue)
            _checkNewVersionInterval = TimeSpan.FromMinutes(CheckNewVersionIntervalMinValue);

        _updateGuardTimeout =
            appSettingsProvider.GetValueOrDefault(UpdateGuardTimeoutKey,
                UpdateInProgressRegistryHelper.MaxDuration);
        _updateFilesMinAge = appSettingsProvider.GetValueOrDefault(UpdateFilesMinAgeKey, TimeSpan.FromHours(1));

        // Fire-and-forget: the constructor does not wait for the loop, and errors inside it are
        // only logged.
        if (GetIsApplicationOnlineMode(appSettingsProvider))
            Task.Run(CheckNewVersions);
    }

    public bool UpdateInProgress { get; private set; }

    /// <summary>
    /// Asks the server for the releases of the package, orders them newest first by VersionToInt64,
    /// and returns the newest one as the candidate. The description lists every returned release,
    /// separated by blank lines. Any exception becomes a failed result carrying the exception
    /// message instead of being thrown.
    /// </summary>
    public async Task<OperationResult<LatestVersionInfo>> GetLatestVersionInfo(PackageType packageType)
    {
        try
        {
            var currentVersion = GetPackageVersion(packageType);
            var agentReleases = await _deviceManagementClient.GetPackageReleases(currentVersion,
                GetPackageId(packageType), _cancellationTokenSource.Token);
            var agentReleasesOrdered = agentReleases.PackageReleases
                .OrderByDescending(r => r.Version.VersionToInt64())
                .ToArray();
            var latestRelease = agentReleasesOrdered.FirstOrDefault();
            var descriptions = agentReleasesOrdered.Select(r =>
                string.Format(Localization.UpdateWindowVersionLine, r.Version, r.CreatedDate.ToDateString(),
                    r.Description?.Trim()));
            var description = string.Join(Environment.NewLine + Environment.NewLine, descriptions);
            // When the release list is empty, latestRelease is null, so NewVersion is null and
            // FileId is Guid.Empty. Callers treat an empty FileId as "nothing to install".
            var canBeUpdated = CanBeUpdated(packageType, currentVersion, latestRelease);
            var res = new LatestVersionInfo
            {
                NewVersion = canBeUpdated ? latestRelease?.Version : null,
                FileId = canBeUpdated && latestRelease != null ? latestRelease.FileId : Guid.Empty,
                Description = description,
                PackageType = packageType
            };
            return new OperationResult<LatestVersionInfo>(res);
        }
        catch (Exception e)
        {
            return new OperationResult<LatestVersionInfo>(e.Message);
        }
    }

    /// <summary>
    /// Renderer packages can always be updated, even when the latest release has the same version
    /// as the current one. A player package can be updated only when a latest release exists and
    /// ThreeFirstNumberDiffer reports a difference from the current version.
    /// </summary>
    private bool CanBeUpdated(PackageType packageType, string currentVersion,
        GalraNo.DeviceManagement.Abstractions.Models.PackageReleaseDto? latestRelease)
    {
        return packageType != PackageType.Player
               || (latestRelease != null && currentVersion.ThreeFirstNumberDiffer(latestRelease.Version));
    }

    public IDownloadProgress CreateDownloadProgress()
    {
        return new DownloadFileProgress();
    }

    public async Task<OperationResult<UpdateResult>> Update(PackageType packageType,
        Guid fileId,
        string version,
        IDownloadProgress? progress,
        CancellationToken cancellationToken)
    {
        // The check loop reads this flag and skips its checks while an update runs. The lambda
        // handed to Scope.Begin clears the flag, and the using declaration disposes the scope on
        // every exit path, including exceptions.
        UpdateInProgress = true;
        using var scope = Scope.Begin(() => UpdateInProgress = false);

        var fileDir = Path.Combine(FilesHelper.UpdatesFolderPath, packageType.ToString());
        // The file name is built from the server-supplied version string, so it is validated
        // before anything is written.
        var fileName = version + (packageType == PackageType.Player ? ".msi" : ".zip");
        try
        {
            // Rejects versions that would move the file out of fileDir. For example, version
            // "..\x" gives "..\x.msi", which resolves into the parent folder and fails the check.
            if (!IsFileNameInDirectory(fileDir, fileName))
                throw new InvalidDataException("Update file name '" + fileName + "' is invalid.");

            var downloadFileResult = await _downloadService.DownloadFileCustomNameInParts(fileDir, fileId, fileName,
                progress as DownloadFileProgress, cancellationToken);
            cancellationToken.ThrowIfCancellationRequested();
            if (!string.IsNullOrEmpty(downloadFileResult?.FilePath))
            {
                // A started installer counts as success here, even though the MSI keeps running
                // after this method returns.
                if (packageType == PackageType.Player)
                {
                    StartUpdatePlayer(downloadFileResult.FilePath, version);
                    return new OperationResult<UpdateResult>(new UpdateResult(true));
                }

                if (packageType == PackageType.Renderer)
                {
                    // Deletes the whole renderer folder before extracting, so files left from the
                    // previous version do not mix with the new ones.
                    if (Directory.Exists(FilesHelper.RendererFolderPath))
                    {
                        // Remove current files that persist after update
                        Directory.Delete(FilesHelper.RendererFolderPath, true);
                    }

                    Tar.ExtractTarGz(downloadFileResult.FilePath, FilesHelper.RendererFolderPath);
                    // The new version is recorded and reported to the server only after the
                    // extraction succeeds.
                    _rendererVersionManager.RendererVersion = version;
                    await _heartBeatService.Value.SendRuntimeInfo();
                }
            }
            else
            {
                _logger.Warn("Update file is not downloaded.");
                return new OperationResult<UpdateResult>(new UpdateResult(false), Localization.DownloadFailed);
            }
        }
        catch (TaskCanceledException)
        {
            _logger.Warn("Update cancelled.");
            return new OperationResult<UpdateResult>(new UpdateResult(false));
        }
        catch (Exception e)
        {
            _logger.Error(e, "Download update error. Message: " + e.Message);
            return new OperationResult<UpdateResult>(false,
                Localization.DownloadFailedF.FormatWith(e.Message), new UpdateResult(false));
        }

        // Reached after a renderer install, or when a downloaded file's package type matches
        // neither branch. Either way, listeners are told that no new version is pending any more.
        NewVersionAvailableLastState = false;
        NewVersionAvailable?.Invoke(this, new NewVersionAvailableEventArgs(false));

        return new OperationResult<UpdateResult>(new UpdateResult(false));
    }

    /// <summary>
    /// Compares the resolved parent folder of the combined path with the resolved target folder,
    /// ignoring case. Any separator or ".." inside fileName changes the parent and makes the method
    /// return false.
    /// </summary>
    private static bool IsFileNameInDirectory(string directory, string fileName)
    {
        var fullDirectory = Path.GetFullPath(directory).TrimEnd(Path.DirectorySeparatorChar);
        var fullFilePath = Path.GetFullPath(Path.Combine(fullDirectory, fileName));
        return string.Equals(Path.GetDirectoryName(fullFilePath), fullDirectory, StringComparison.OrdinalIgnoreCase);
    }

    private void StartUpdatePlayer(string filePath, string version)
    {
        var applicationPath = FileHelper.BuildFullPath(string.Empty);
        // The log is written to the root of the updates folder, named after the package file, for
        // example "1.2.3.4.log". CleanUpdateLogs later keeps only the two newest of these.
        var logFilePath = Path.Combine(FilesHelper.UpdatesFolderPath, Path.GetFileNameWithoutExtension(filePath) + ".log");
        var watcherPath = SystemInfoHelper.GetWatcherSetupPath();
        // The watchdog folder property is added only when a watcher setup path was found.
        var propertiesCommandLine =
            "APPLICATIONFOLDER=\"" + applicationPath + "\"" +
            (string.IsNullOrEmpty(watcherPath)
                ? string.Empty
                : " APPLICATIONWATCHDOGFOLDER=\"" + watcherPath + "\"");
        // Propagate UI language to the installer.
        var uiLanguage = _appSettingsProvider.GetValueOrDefault("Application.Language", "en-US");
        // Quotes are removed from the language so the value cannot close the quoted property early
        // and inject further installer properties.
        propertiesCommandLine += " FW_UI_LANGUAGE=\"" + uiLanguage?.Replace("\"", string.Empty) + "\"";
        // Pass the installed KbFilter file version to the installer.
        var kbFilterPath = Path.Combine(applicationPath, "NEXT.KbFilter.sys");
        if (File.Exists(kbFilterPath))
        {
            var installedKbVersion = FileVersionInfo.GetVersionInfo(kbFilterPath).FileVersion;
            propertiesCommandLine += " CURRENT_FILEVERSION_KBFILTER=" + installedKbVersion;
        }
        var msiCommandLineArgsForInstall = MsiScopeHelper.GetMsiCommandLineArgs();
        if (!string.IsNullOrEmpty(msiCommandLineArgsForInstall))
            propertiesCommandLine += " " + msiCommandLineArgsForInstall + " ";
        // /qn runs the installer without UI, and /L*v writes a verbose log to logFilePath.
        var commandLineArgs = propertiesCommandLine +
            " /qn /L*v \"" + logFilePath + "\"";
        _logger.Debug($"Run '{filePath}' with arguments '{commandLineArgs}'");

        var process = new Process();
        process.StartInfo.FileName = filePath;
        process.StartInfo.Arguments = commandLineArgs;
        // Shell execution lets the .msi file be opened through its registered handler instead of
        // being started as an executable.
        process.StartInfo.UseShellExecute = true;
        process.StartInfo.WorkingDirectory = Path.GetTempPath().CreateDir();
        // The guard is written before the process starts, so that CleanUpdateFiles sees the update
        // as in progress as soon as the installer can run.
        UpdateInProgressRegistryHelper.Begin(version, filePath, _updateGuardTimeout);
        try
        {
            process.Start();
        }
        catch (Exception)
        {
            // The MSI never launched: clear the guard to avoid leaving a stale pending update behind.
            UpdateInProgressRegistryHelper.End();
            throw;
        }
    }

    /// <summary>
    /// Delays the first check by a random time between zero and one check interval when the system
    /// has been up for less than ten minutes. Any failure during that start phase, including
    /// cancellation, ends the loop before it begins.
    /// </summary>
    private async Task CheckNewVersions()
    {
        // check whether device was turned on for a while so updates will be run
        try
        {
            var isAutoRun = _usageService.GetSystemUpTime() < TimeSpan.FromMinutes(10);
            if (isAutoRun)
                await Task.Delay(new Random().Next((int)_checkNewVersionInterval.TotalMilliseconds),
                    _cancellationTokenSource.Token);
        }
        catch
        {
            return;
        }

        // Each pass checks both package types and then waits one interval. A cancellation is
        // logged, and the next pass sees the cancelled token and leaves the loop. Other errors are
        // logged and retried after one second.
        while (true)
            try
            {
                if (_cancellationTokenSource.IsCancellationRequested)
                    break;

                await CheckNewVersionsAndFireEvent(false);
                await Task.Delay(_checkNewVersionInterval, _cancellationTokenSource.Token);
            }
            catch (OperationCanceledException)
            {
                _logger.Info("Check new versions loop canceled.");
            }
            catch (Exception e)
            {
                _logger.Fatal(e, "Check new versions fail. Message: " + e.Message);
                await Task.Delay(1000, _cancellationTokenSource.Token);
            }
    }

    public async Task CheckNewVersionsAndFireEvent()
    {
        await CheckNewVersionsAndFireEvent(true);
    }

    /// <summary>
    /// The player is checked before the renderer, and each check may install its package before the
    /// next one starts.
    /// </summary>
    private async Task CheckNewVersionsAndFireEvent(bool force)
    {
        await CheckNewVersionsAndFireEvent(PackageType.Player, force);
        await CheckNewVersionsAndFireEvent(PackageType.Renderer, force);
    }

    private async Task CheckNewVersionsAndFireEvent(PackageType packageType, bool force)
    {
        // Skips the check while Update runs, so a second install of the same or the other package
        // cannot start at the same time.
        if (UpdateInProgress)
            return;

        var res = await GetLatestVersionInfo(packageType);
        if (res.Data != null && res.Data.FileId != Guid.Empty)
        {
            NewVersionAvailableLastState = true;
            NewVersionAvailable?.Invoke(this, new NewVersionAvailableEventArgs(true));

            // The | operator binds tighter than &&, so the condition reads "settings allow it AND
            // (time window OR force)". A forced check therefore still requires
            // IsAutoUpdatePossibleBySettings. Because | does not short-circuit, the time window is
            // evaluated even when force is true.
            if (IsAutoUpdatePossibleBySettings() && IsAutoUpdateEnabledAndIsTime() | force)
                await Update(packageType, res.Data.FileId,
                    res.Data.NewVersion,
                    null, CancellationToken.None);
        }
    }

    /// <summary>
    /// Both ends of the window are exclusive. With min 03:00 and max 06:00, 04:00 passes but 03:00
    /// does not. When min is greater than max, the window wraps midnight: min 22:00 and max 02:00
    /// accepts 23:00 and 01:00. When min equals max, no time passes.
    /// </summary>
    private bool IsAutoUpdateEnabledAndIsTime()
    {
        var timeMin = _appSettingsProvider.GetValueOrDefault(AutoUpdateMinTimeKey, TimeSpan.FromHours(3));
        var timeMax = _appSettingsProvider.GetValueOrDefault(AutoUpdateMaxTimeKey, TimeSpan.FromHours(6));

        var autoUpdateEnabledAndIsTime =
            _appSettingsProvider.GetValueOrDefault(AutoUpdateKey, false)
            && (timeMin < timeMax
                ? timeMin < DateTime.Now.TimeOfDay && DateTime.Now.TimeOfDay < timeMax
                : timeMin > timeMax && (timeMin < DateTime.Now.TimeOfDay || DateTime.Now.TimeOfDay < timeMax));

        return autoUpdateEnabledAndIsTime;
    }

    /// <summary>
    /// All four conditions must hold: the player is shown at startup, the current user is an
    /// administrator, auto run is on, and auto logon is on.
    /// </summary>
    private bool IsAutoUpdatePossibleBySettings()
    {
        return _appSettingsProvider.GetValueOrDefault(SettingsService.ShowPlayerAtStartupKey, false)
               && IdentityHelper.IsCurrentUserAdmin()
               && AutoRunHelper.IsAutoRunEnabled()
               && AutoRunHelper.IsAutoLogonEnabledByUsOrWindows();
    }

    private Guid GetPackageId(PackageType packageType)
    {
        switch (packageType)
        {
            case PackageType.Player:
                return Guid.Parse("25dcfe22-b547-4e54-9661-e39bf76c134b");
            case PackageType.Renderer:
                return Guid.Parse("6dd22e72-8032-456a-b298-52774343ab7d");
        }

        // Any other package type gets Guid.Empty.
        return Guid.Empty;
    }

    private string GetPackageVersion(PackageType packageType)
    {
        switch (packageType)
        {
            case PackageType.Player:
                // Null when the entry assembly or its version is unavailable.
                return Assembly.GetEntryAssembly()?.GetName().Version?.ToString();
            case PackageType.Renderer:
                return _rendererVersionManager.RendererVersion;
        }

        return string.Empty;
    }

    private static bool GetIsApplicationOnlineMode(IAppSettingsProvider appSettingsProvider)
    {
        var isApplicationOnlineMode = appSettingsProvider.GetValueOrDefault("Application.OnlineMode", false);
        return isApplicationOnlineMode;
    }

    /// <summary>
    /// Deletes obsolete update packages and logs from <see cref="FilesHelper.UpdatesFolderPath"/>.
    /// </summary>
    public void CleanUpdateFiles()
    {
        // Stops early while the registry guard reports a running installer, so that package files
        // and logs stay untouched until the guard's end time.
        if (UpdateInProgressRegistryHelper.IsUpdateInProgress(out var updateUntil))
        {
            // An MSI may still be running.
            _logger.Warn(
                $"An update is in progress (until {updateUntil:u} UTC), skip cleaning update packages.");
            return;
        }

        _logger.Info("Start clean update packages.");
        // One folder per PackageType name, matching the folders that Update downloads into.
        var paths = Enum.GetNames<PackageType>()
            .Select(x => Path.Combine(FilesHelper.UpdatesFolderPath, x))
            .ToArray();
        // Stays true only if every package folder and the log cleanup finish without throwing;
        // failures are logged, and the remaining folders are still processed.
        var allCleaned = true;
        foreach (var path in paths)
        {
            try
            {
                CleanUpdateDirectory(path);
            }
            catch (Exception e)
            {
                _logger.Error(e, "Cannot clean directory '" + path + "'.");
                allCleaned = false;
            }
        }

        try
        {
            CleanUpdateLogs(FilesHelper.UpdatesFolderPath);
        }
        catch (Exception e)
        {
            _logger.Error(e, "Cannot clean update logs.");
            allCleaned = false;
        }

        if (allCleaned)
            _logger.Info("Update packages and logs were cleaned successfully.");
    }

    private void CleanUpdateDirectory(string path)
    {
        if (!Directory.Exists(path))
            return;

        // Entries written after this instant are kept. For example, with the default one hour at
        // 12:00 UTC, anything written after 11:00 UTC survives.
        var keepNewerThanUtc = DateTime.UtcNow - _updateFilesMinAge;
        // The package currently being installed, if any.
        var activePackage = UpdateInProgressRegistryHelper.GetPackagePath();

        // Each subfolder and each file has its own try block, so one failing delete does not stop
        // the rest of the folder.
        foreach (var dirPath in Directory.GetDirectories(path))
        {
            try
            {
                if (CanDeleteUpdateEntry(dirPath, keepNewerThanUtc, activePackage))
                    Directory.Delete(dirPath, true);
            }
            catch (Exception e)
            {
                _logger.Warn(e, "Cannot delete update package '" + dirPath + "'.");
            }
        }

        foreach (var filePath in Directory.GetFiles(path))
        {
            try
            {
                if (CanDeleteUpdateEntry(filePath, keepNewerThanUtc, activePackage))
                    File.Delete(filePath);
            }
            catch (Exception e)
            {
                _logger.Warn(e, "Cannot delete update file '" + filePath + "'.");
            }
        }
    }

    /// <summary>
    /// Keeps the entry if it is or contains the package being installed, if anything in it is
    /// younger than the minimum age, or if any file in it is open elsewhere. These are checked in
    /// that order.
    /// </summary>
    private bool CanDeleteUpdateEntry(string path, DateTime keepNewerThanUtc, string? activePackage)
    {
        if (!string.IsNullOrEmpty(activePackage) && IsSameOrUnder(path, activePackage))
        {
            _logger.Info("Keep '" + path + "': it is the package currently being installed.");
            return false;
        }

        if (GetLastWriteTimeUtcRecursive(path) > keepNewerThanUtc)
        {
            _logger.Info($"Keep '{path}': younger than {_updateFilesMinAge}.");
            return false;
        }

        if (IsInUse(path))
        {
            _logger.Info("Keep '" + path + "': it is open in another process.");
            return false;
        }

        return true;
    }

    /// <summary>
    /// True when candidate equals root or lies below it, compared as plain strings ignoring case.
    /// The separator is appended so that "C:\U\Play" does not match "C:\U\Player\a.msi".
    /// </summary>
    private static bool IsSameOrUnder(string root, string candidate)
    {
        if (string.Equals(root, candidate, StringComparison.OrdinalIgnoreCase))
            return true;

        var rootWithSeparator = root.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
        return candidate.StartsWith(rootWithSeparator, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// For a folder, returns the latest of the folder's own time and every file time below it. A
    /// path that no longer exists gets DateTime.MinValue and so counts as old.
    /// </summary>
    private static DateTime GetLastWriteTimeUtcRecursive(string path)
    {
        if (File.Exists(path))
            return File.GetLastWriteTimeUtc(path);

        if (!Directory.Exists(path))
            return DateTime.MinValue;

        var lastWriteTimeUtc = Directory.GetLastWriteTimeUtc(path);
        foreach (var file in Directory.EnumerateFiles(path, "*", SearchOption.AllDirectories))
        {
            var fileTimeUtc = File.GetLastWriteTimeUtc(file);
            if (fileTimeUtc > lastWriteTimeUtc)
                lastWriteTimeUtc = fileTimeUtc;
        }

        return lastWriteTimeUtc;
    }

    private static bool IsInUse(string path)
    {
        if (File.Exists(path))
            return IsFileLocked(path);

        try
        {
            // Any failure while enumerating the folder is treated as "in use", which keeps the
            // entry.
            return Directory.Exists(path)
                   && Directory.EnumerateFiles(path, "*", SearchOption.AllDirectories).Any(IsFileLocked);
        }
        catch (Exception)
        {
            return true;
        }
    }

    /// <summary>
    /// Opens the file for reading without sharing access. Share violations mean that
    /// another process still has the file open; always keep such packages.
    /// </summary>
    private static bool IsFileLocked(string filePath)
    {
        try
        {
            using var stream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None);
            return false;
        }
        catch (IOException)
        {
            return true;
        }
        catch (UnauthorizedAccessException)
        {
            return true;
        }
        catch (Exception)
        {
            // Other exceptions do not count as a lock, so the entry can still be deleted.
            return false;
        }
    }

    private void CleanUpdateLogs(string path)
    {
        if (!Directory.Exists(path))
            return;

        // Sorts the .log files in the updates folder root newest first and deletes all but the two
        // most recent.
        var filePaths = Directory.GetFiles(path, "*.log")
            .OrderByDescending(File.GetLastWriteTimeUtc)
            .Skip(2)
            .ToArray();
        foreach (var filePath in filePaths)
            File.Delete(filePath);
    }

    public async Task Shutdown()
    {
        // Cancels the background check loop and any server call that is still running; the source
        // is disposed right afterwards and is not used again.
        await _cancellationTokenSource.CancelAsync();
        _cancellationTokenSource.Dispose();
    }
}
