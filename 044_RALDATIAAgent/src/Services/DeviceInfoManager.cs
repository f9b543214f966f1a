/*
 * Loads device information from the platform and turns it into download work. Init tries once and,
 * on failure, retries in the background every minute until a try succeeds or the token is
 * cancelled. A successful try refreshes hardware, processes data-source variables, updates the
 * schedule and queues all show boards, projects, playlists, way-findings and a cleanup. Variable
 * updates queue the files they reference and raise DeviceVariablesUpdated only after those files
 * are downloaded, while preview requests pass through the provider and the download queue.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Services;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Enums;
using GalraNo.Common.Domain.Enums;
using RALDATIA.Common.Extensions;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;

namespace RALDATIA.Agent.Services;

public class DeviceInfoManager : IDeviceInfoManager
{
    private readonly IHardwareService _hardwareService;
    private readonly IDeviceInfoProvider _deviceInfoProvider;
    private readonly IDeviceManagementClient _deviceManagementClient;
    private readonly IDownloadQueue _downloadQueue;
    private readonly global::NLog.Logger _logger = global::NLog.LogManager.GetCurrentClassLogger();
    private readonly Lazy<ProcessDataSourceVariablesService> _processDataSourceVariablesService;
    /// <summary>
    /// Delay between retries in DoInitUntilSuccess, fixed at one minute by the constructor.
    /// </summary>
    private readonly TimeSpan _initAttemptTimeout;
    /// <summary>
    /// Set only by Init; the retry loop's delays read it.
    /// </summary>
    private CancellationToken _cancellationToken;
    private readonly IHealthService _healthService;
    private readonly IProjectsRepository _projectsRepository;

    public DeviceInfoManager(IHardwareService hardwareService, IDeviceInfoProvider deviceInfoProvider,
        IDeviceManagementClient deviceManagementClient, IDownloadQueue downloadQueue, IHealthService healthService, Lazy<ProcessDataSourceVariablesService> processDataSourceVariablesService,
        IProjectsRepository projectsRepository)
    {
        _hardwareService = hardwareService;
        _deviceInfoProvider = deviceInfoProvider;
        _deviceManagementClient = deviceManagementClient;
        _downloadQueue = downloadQueue;
        _healthService = healthService;
        _processDataSourceVariablesService = processDataSourceVariablesService;
        _projectsRepository = projectsRepository;
        _initAttemptTimeout = TimeSpan.FromMinutes(1);
    }

    public event EventHandler? StopPreviewRequested;
    public event EventHandler? EventSolutionSettingsUpdated;
    public event EventHandler? DeviceVariablesUpdated;


    public async Task Init(CancellationToken cancellationToken)
    {
        _cancellationToken = cancellationToken;
        var initSuccess = await InitInternal();
        if (!initSuccess)
        {
            // Not awaited, so Init returns after the first failed try while retries continue in
            // the background.
            _ = Task.Run(DoInitUntilSuccess, cancellationToken);
        }
    }

    public async Task ReloadDeviceInfo()
    {
        // The result is ignored, so a failed reload is not retried.
        var success = await InitInternal();
    }


    /// <summary>
    /// Returns true only when device info has loaded and the hardware update did not return null.
    /// The device manager is restarted only when hardware changed and devices were already loaded,
    /// and content is updated before true is returned.
    /// </summary>
    protected async Task<bool> InitInternal()
    {
        var success = await _deviceInfoProvider.GetInitialDeviceInfo();

        //Continue only when success info is loaded
        if (success)
        {
            var hardwareWasUpdated = await _hardwareService.UpdateDeviceHardware();
            if (hardwareWasUpdated == true) //when null, there was a conection problem
            {
                if (_hardwareService.DevicesLoaded)
                {
                    await _hardwareService.ReStartDeviceManagerService();
                }
            }

            if (hardwareWasUpdated != null)
            {
                await UpdateDeviceContent();
                return true;
            }
        }

        return false;
    }

    public async Task UpdateDeviceContent()
    {
        // With false, only files referenced by variables are queued here; the calls below queue
        // all show boards, projects, playlists and way-findings, with cleanup queued last.
        await UpdateDeviceVariablesAndLoadFiles(false);
        await _deviceInfoProvider.UpdateSchedule();
        _downloadQueue.AddAllShowBoardsToDownloadQueue();
        _downloadQueue.AddToQueueAllProjectsToDownload();
        _downloadQueue.AddAllPlaylistsToDownloadQueue();
        _downloadQueue.AddAllWayFindingsToDownloadQueue();
        _downloadQueue.AddCleanupToDownloadQueue();
    }

    public async Task UpdateDeviceVariablesAndLoadFiles(bool updateContent)
    {
        _processDataSourceVariablesService.Value.ResetNextProcessDateTime(); //Always update Data Sources when it is requested
        // Returns true when nothing changed, so listeners are notified only when variables were
        // actually updated.
        var wasNotUpdated = await _processDataSourceVariablesService.Value.ProcessVariables();

        if (wasNotUpdated == false)
        {
            OnDeviceVariablesUpdated(updateContent);
        }
    }

    public void UpdateDeviceVariablesWithGeneratedVariables(DeviceVariable[] deviceVariables)
    {
        // The provider invokes the callback after updating, and the callback passes false, so only
        // variable files are queued, never projects or way-findings.
        _deviceInfoProvider.UpdateDeviceVariables(deviceVariables,
            false,
            () => OnDeviceVariablesUpdated(false));
    }

    private void OnDeviceVariablesUpdated(bool updateContent)
    {
        if (updateContent)
        {
            _downloadQueue.AddWayFindingsToDownloadQueue(_deviceInfoProvider.GetVariablesWayFindingsIds(), null);
            var projectsIds = _deviceInfoProvider.GetVariablesProjectsIds();
            var rootProjectsIds = _projectsRepository.GetRootProjectsIds();
            // Only add root projects, the sub-projects will be added while download and init all projects
            var rootProjects = projectsIds.Except(rootProjectsIds).ToArray();
            foreach (var projectId in rootProjects)
            {
                _downloadQueue.AddProjectToDownloadQueue(projectId);
            }
        }

        var filesIds = _deviceInfoProvider.GetVariablesFilesIds();
        // With files to fetch, DeviceVariablesUpdated is raised from the queue's completion
        // callback, so listeners see the variables only once the files are present; with no files
        // it is raised at once.
        if (filesIds.Any())
        {
            _downloadQueue.AddFilesToDownloadQueue(filesIds, () =>
            {
                DeviceVariablesUpdated?.Invoke(this, EventArgs.Empty);
            });
        }
        else
        {
            DeviceVariablesUpdated?.Invoke(this, EventArgs.Empty);
        }
    }

    public void PreviewContent(ContentType contentType, Guid contentId)
    {
        // The provider and the download queue both receive the same
        // Shared.Constants.PreviewContentId.
        _deviceInfoProvider.SetPreviewContent(contentType, contentId, Shared.Constants.PreviewContentId);
        _downloadQueue.AddPreviewContentToDownloadQueue(contentType, contentId, Shared.Constants.PreviewContentId);
    }

    public void StopPreviewContent()
    {
        _deviceInfoProvider.ResetPreviewContent();
        StopPreviewRequested?.Invoke(this, EventArgs.Empty);
    }
    public void FireEventSolutionSettingsUpdated()
    {
        EventSolutionSettingsUpdated?.Invoke(this, EventArgs.Empty);
    }

    public bool IsPreviewAvailable()
    {
        // Preview requires platform connectivity and either a full or a player-only licence.
        return _deviceInfoProvider.CanCommunicateToPlatform && _deviceInfoProvider.DeviceLicenseStatus.In(DeviceLicenseStatus.FullPlayerLicense, DeviceLicenseStatus.PlayerLicenseOnly);
    }

    private async Task DoInitUntilSuccess()
    {
        while (true)
        {
            // The delay runs before each try, so the first retry starts a minute after Init's
            // failed attempt; cancellation throws here, outside the try, and ends the loop.
            await Task.Delay(_initAttemptTimeout, _cancellationToken);
            try
            {
                var initSuccess = await InitInternal();
                if (initSuccess)
                {
                    break;
                }
            }
            catch (Exception ex)
            {
                // handle response exception
                _logger.Fatal(ex, "Fail. " + ex.Message);
            }
        }
    }
}
