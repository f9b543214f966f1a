/*
 * Brings the locally installed plugins up to date with the plugin list the device info provider
 * reports. Sync returns at once when the device cannot reach the platform, makes sure the plugins
 * folder exists, then walks the device plugins one by one. For each one, ShouldDownloadPackage
 * compares the installed DLL's file version with the expected version. DownloadPluginFile then
 * fetches the package into an updates subfolder, and the archive is unpacked as tar.gz into the
 * plugins folder. A failed download or an invalid archive is logged and the loop moves on, so one
 * broken plugin does not block the others.
 */
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.GalraNoClient.Services.DownloadProgress;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using NLog;
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Agent.Services;

/// <summary>
/// Synchronize plugins from platform to the local folder.
/// </summary>
public sealed class PluginSyncService : IPluginSyncService
{
    private readonly IDeviceInfoProvider _deviceInfoProvider;
    private readonly IDownloadService _downloadService;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Plugin sync service
    /// </summary>
    public PluginSyncService(
        IDeviceInfoProvider deviceInfoProvider,
        IDownloadService downloadService)
    {
        _deviceInfoProvider = deviceInfoProvider;
        _downloadService = downloadService;
    }

    /// <inheritdoc />
    public async Task Sync(string pluginsFolderPath, CancellationToken cancellationToken)
    {
        // Without platform access nothing can be downloaded, so the whole sync is skipped and the
        // plugins folder is not even created.
        if (!_deviceInfoProvider.CanCommunicateToPlatform) return;

        // Downloaded packages are kept apart from the extracted plugins, in a "Plugins" subfolder
        // of the updates folder.
        var updatePackagesDir = Path.Combine(FilesHelper.UpdatesFolderPath, "Plugins");

        if (!Directory.Exists(pluginsFolderPath))
        {
            Directory.CreateDirectory(pluginsFolderPath);
        }

        foreach (var devicePlugin in _deviceInfoProvider.DevicePlugins)
        {
            // Cancellation is checked once per plugin, before any work on it; a cancel during a
            // download is caught inside DownloadPluginFile and shows up here as a failed download.
            cancellationToken.ThrowIfCancellationRequested();
            if (!ShouldDownloadPackage(pluginsFolderPath, devicePlugin))
            {
                continue;
            }

            _logger.Info($"Downloading {devicePlugin.Name}, version: {devicePlugin.Version}, fileId: {devicePlugin.FileId}");

            var pluginDownloadingResult = await DownloadPluginFile(updatePackagesDir, devicePlugin, cancellationToken);
            // The pattern rejects both a null result and a result whose FileWasDownloaded is
            // false.
            if (pluginDownloadingResult is not { FileWasDownloaded: true })
            {
                _logger.Error($"{devicePlugin.Name} file with fileId '{devicePlugin.FileId}' is not downloaded.");
                continue;
            }

            try
            {
                // Extraction targets the plugins folder itself, so the archive has to place the
                // DLL at <Name>/<Name>.dll for ShouldDownloadPackage to find it on the next sync.
                Tar.ExtractTarGz(pluginDownloadingResult.FilePath, pluginsFolderPath);
            }
            catch (Exception e)
            {
                _logger.Error($"{devicePlugin.Name} file with fileId '{devicePlugin.FileId}' is not valid TarGz archive. Error: {e.Message}");
            }
        }
    }

    private async Task<GalraNoClient.Models.DownloadFileResult> DownloadPluginFile(
        string updatePackagesDir,
        Shared.Models.DevicePlugin devicePlugin,
        CancellationToken cancellationToken)
    {
        // Any exception, cancellation included, becomes a result with FileWasDownloaded false, so
        // the caller only has to check that flag.
        try
        {
            var pluginDownloadingResult = await _downloadService
                .DownloadFileCustomNameInParts(updatePackagesDir, devicePlugin.FileId, $"{devicePlugin.Name}.zip", new DownloadFileProgress(),
                    cancellationToken);

            return pluginDownloadingResult;
        }
        catch (Exception e)
        {
            _logger.Error($"Download plugin fle error: {e.Message}");
            return new GalraNoClient.Models.DownloadFileResult
            {
                FilePath = null,
                FileWasDownloaded = false
            };
        }
    }

    private bool ShouldDownloadPackage(string pluginsFolderPath, Shared.Models.DevicePlugin devicePlugin)
    {
        // If the expected DLL path does not exist, the package is always downloaded.
        var pluginFilePath = Path.Combine(pluginsFolderPath, devicePlugin.Name, $"{devicePlugin.Name}.dll");
        if (!File.Exists(pluginFilePath))
        {
            return true;
        }
        
        var pluginInfo = FileVersionInfo.GetVersionInfo(pluginFilePath);
        var pluginVersion = new Version(pluginInfo.FileVersion ?? "1.0.0.0");

        if (pluginVersion < new Version(devicePlugin.Version))
        {
            return true;
        }

        return false;
    }
}
