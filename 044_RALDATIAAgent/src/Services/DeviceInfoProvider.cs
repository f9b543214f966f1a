/*
 * Keeps the device's persisted state (name, settings, schedule, priority content, device
 * variables, license data, plugin licenses and downloaded file IDs) in one DeviceInfoData object
 * that is loaded from and saved back to a JSON file. Initialize must run first: it loads the file,
 * or starts from an empty object, and starts a background loop that refreshes device info from the
 * platform and raises license-status events. Setters and update methods compare incoming values
 * with the stored ones, and only on a change do they rewrite the file, raise property
 * notifications or publish messages. The "in use" queries walk the schedule, preview, priority
 * content, showboards, playlists, projects and device variables to collect every content, folder,
 * wayfinding and file ID the device still needs.
 */
using System.Data;
using System.Globalization;
using System.IO;
using System.Text.Json;
using AutoMapper;
using RALDATIA.Agent.Helpers;
using RALDATIA.Agent.Services.Models;
using RALDATIA.Agent.Shared;
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common;
using RALDATIA.Common.Extensions;
using static GalraNo.Common.Extensions.ListExtensions;
using Newtonsoft.Json;
using GalraNo.DeviceManagement.Abstractions.Models;
using GalraNo.DeviceManagement.Domain.Shared.Enums;
using GalraNo.ScheduleManagement.Abstractions.Models;
using GalraNo.ScheduleManagement.Domain.Shared.ScheduleItemPlayCalculations;
using GalraNo.ProjectManagement.Abstractions.Models;
using NLog;
using GalraNo.Common.Constants;
using GalraNo.Common.Domain.Abstractions.Helpers;
using GalraNo.Common.Domain.Enums;
using GalraNo.UserManagement.Models;
using PubSub;
using DataProtectionHelper = RALDATIA.Services.Helpers.DataProtectionHelper;
using RALDATIA.Services;
using GalraNo.Common.Models;
using Localization = RALDATIA.Common.Resources.Localization;
using RALDATIA.Messages;
using DeviceVariable = RALDATIA.Agent.Shared.Models.DeviceVariable;
using JsonSerializer = System.Text.Json.JsonSerializer;

namespace RALDATIA.Agent.Services;

public partial class DeviceInfoProvider : ObservableObject, IDeviceInfoProvider
{
    /// <summary>
    /// Raised from two places: by SetDeviceLicenseInfo when license data from the platform differs,
    /// and by the background loop when the computed status differs from the last one it saw.
    /// </summary>
    public event EventHandler<DeviceLicenseStatusChangedArgs>? OnDeviceLicenseStatusChanged;
    /// <summary>
    /// Stays null until ReadStoredData runs. Most members dereference it with the null-forgiving
    /// operator, so using them before Initialize throws a NullReferenceException.
    /// </summary>
    private DeviceInfoData? _storedData;

    private static readonly string StoredDataFileName = "DeviceInfoData.json";
    private readonly Lazy<IScheduleManagementClient> _scheduleManagementClient;
    private readonly Lazy<IDeviceManagementClient> _deviceManagementClient;
    private readonly Lazy<IUserManagementClient> _userManagementClient;
    private readonly IHealthService _healthService;
    /// <summary>
    /// Minimum time between platform refreshes made by the background loop.
    /// </summary>
    private readonly TimeSpan _checkLicenseExpiredInterval;
    /// <summary>
    /// Period of the background loop, and also the upper bound of its random start-up delay.
    /// </summary>
    private readonly TimeSpan _checkDataLicenseExpiredInterval;
    /// <summary>
    /// Serializes WriteStoredData, so that callers on different threads cannot write the data file
    /// at the same time.
    /// </summary>
    private readonly Lock _writeLock = new();
    /// <summary>
    /// Compared with DateTime.UtcNow in the loop. At its default value of DateTime.MinValue, the
    /// elapsed time always exceeds the four-hour interval.
    /// </summary>
    private DateTime _prevCheckLicenseExpired;
    /// <summary>
    /// Shutdown cancels this source, which ends the license loop and cancels a plugin-license
    /// request that is still running.
    /// </summary>
    private readonly CancellationTokenSource _cancellationTokenSource = new();
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    /// <summary>
    /// The last status seen by the loop. An event fires only when the status read now differs from
    /// this value.
    /// </summary>
    private DeviceLicenseStatus _previousDeviceLicenseStatus;
    private readonly IMapper _mapper;
    private readonly IProjectsRepository _projectsRepository;
    private readonly IWayFindingRepository _wayFindingRepository;
    private readonly IShowBoardsRepository _showBoardsRepository;
    private readonly IPlaylistsRepository _playlistsRepository;
    private readonly IAppSettingsProvider _appSettingsProvider;
    private readonly ICryptoService _cryptoService;
    private readonly IScreenLockService _screenLockService;
    private readonly Lazy<ICommunicationDataManager> _communicationDataManager;
    private readonly IPrintQueueRepository _printQueueRepository;
    private readonly IPublisher _publisher;
    private Guid _deviceId;
    /// <summary>
    /// Once set, later values that fail to parse as a Guid are no longer logged, for the rest of
    /// this instance's life.
    /// </summary>
    private bool _errorParseVariableFileIdReported;
    /// <summary>
    /// Gates CanCommunicateToPlatform. While it is false, the loop refreshes device info on every
    /// pass, whatever the interval.
    /// </summary>
    private bool _deviceIdSet;
    /// <summary>
    /// Backing field for ScheduleInUpdating.
    /// </summary>
    private bool _scheduleUpdating;

    /// <summary>
    /// Raised by UpdateDeviceVariables when the roomBooking room_ID variable differs between the
    /// old and new lists.
    /// </summary>
    public event Action? RoomIdDeviceVariableChanged;

    public DeviceInfoProvider(Lazy<IScheduleManagementClient> scheduleManagementClient,
        Lazy<IDeviceManagementClient> deviceManagementClient, IHealthService healthService,
        IAppSettingsProvider appSettingsProvider, ICryptoService cryptoService,
        Lazy<IUserManagementClient> userManagementClient, IPlaylistsRepository playlistsRepository,
        IShowBoardsRepository showBoardsRepository, IScreenLockService screenLockService,
        IWayFindingRepository wayFindingRepository, IProjectsRepository projectsRepository,
        Lazy<ICommunicationDataManager> communicationDataManager, IPrintQueueRepository printQueueRepository,
        IPublisher publisher,
        IMapper mapper)
    {
        _scheduleManagementClient = scheduleManagementClient;
        _deviceManagementClient = deviceManagementClient;
        _userManagementClient = userManagementClient;
        _playlistsRepository = playlistsRepository;
        _showBoardsRepository = showBoardsRepository;
        _healthService = healthService;
        _appSettingsProvider = appSettingsProvider;
        _cryptoService = cryptoService;
        _checkLicenseExpiredInterval =
            TimeSpan.FromHours(4);
        _checkDataLicenseExpiredInterval = TimeSpan.FromMinutes(5);
        _screenLockService = screenLockService;
        _wayFindingRepository = wayFindingRepository;
        _projectsRepository = projectsRepository;
        _communicationDataManager = communicationDataManager;
        _printQueueRepository = printQueueRepository;
        _publisher = publisher;

        _mapper = mapper;
        // The backing field is set directly, so no change notification and no callback to the
        // communication data manager run here. A missing or invalid setting leaves Guid.Empty, and
        // the loop then waits in one-second steps until DeviceId is set.
        _appSettingsProvider.TryGetValue("Application.DeviceId", out string? strDeviceId);
        Guid.TryParse(strDeviceId, out _deviceId);
    }

    /// <summary>
    /// SetPreviewContent stores both IDs, but only PreviewContentId is counted when content in use
    /// is collected.
    /// </summary>
    public Guid? OriginalPreviewContentId { get; private set; }
    private Guid? PreviewContentId { get; set; }
    public ContentType PreviewContentType { get; private set; }
    public bool RestartRequired { get; set; }

    public static string GetDataFilePath()
    {
        return FileHelper.BuildFullPath(StoredDataFileName);
    }

    public string? WebServerUrl { get; set; }

    /// <summary>
    /// Both the online-mode setting and the device-ID flag must be true before any platform call is
    /// made.
    /// </summary>
    public bool CanCommunicateToPlatform => IsApplicationOnlineMode && _deviceIdSet;

    public Guid DeviceId
    {
        get => _deviceId;
        // SetProperty gets a callback that copies the new ID to the communication data manager, so
        // both hold the same device ID.
        set => SetProperty(ref _deviceId, value, () => _communicationDataManager.Value.DeviceId = value);
    }

    public string RefreshToken => ReadRefreshToken();

    /// <summary>
    /// The stored token is encrypted. If decryption fails with a format or cryptographic error, the
    /// stored string is returned as it is.
    /// </summary>
    private string ReadRefreshToken()
    {
        string raw = _storedData?.RefreshToken ?? "";
        try
        {
            return DataProtectionHelper.Decrypt(raw);
        }
        catch (Exception e) when (e is FormatException or System.Security.Cryptography.CryptographicException)
        {
            //token may be in the old format
            return raw;
        }
    }

    public void SetRefreshToken(string refreshToken)
    {
        // Encrypts before saving, and writes the whole data file at once. Requires Initialize to
        // have run.
        _storedData!.RefreshToken = DataProtectionHelper.Encrypt(refreshToken);
        WriteStoredData();
    }

    /// <summary>
    /// Static and based only on the file, so the key can be read without an instance. It returns
    /// null when the file is missing, cannot be read or parsed, or the field is empty or cannot be
    /// decrypted; read and parse failures are logged as warnings.
    /// </summary>
    public static string? ReadStoredLuckyPennyLicense()
    {
        string path = GetDataFilePath();
        if (!File.Exists(path)) return null;

        try
        {
            var data = JsonConvert.DeserializeObject<DeviceInfoData>(File.ReadAllText(path));
            return DecryptLuckyPennyLicense(data?.LuckyPennyLicense);
        }
        catch (Exception e)
        {
            LogManager.GetCurrentClassLogger()
                .Warn(e, $"Cannot read the stored AutoMapper license. Message: {e.Message}");
            return null;
        }
    }

    /// <summary>
    /// Compares the incoming key with the decrypted stored one, so an unchanged key causes no file
    /// write. A null or empty key also returns early.
    /// </summary>
    private void SetLuckyPennyLicense(string? licenseKey)
    {
        //an empty value keeps the last stored license
        if (string.IsNullOrEmpty(licenseKey) ||
            licenseKey == DecryptLuckyPennyLicense(_storedData!.LuckyPennyLicense)) return;
        // The old encrypted value is kept so it can be restored if encryption or the file write
        // fails. Memory then does not hold a key that was never saved.
        string? previous = _storedData!.LuckyPennyLicense;
        try
        {
            _storedData.LuckyPennyLicense = DataProtectionHelper.Encrypt(licenseKey);
            WriteStoredData();
            _logger.Info("A new AutoMapper license key was received from the platform and stored.");
        }
        catch (Exception e) when (e is System.Security.Cryptography.CryptographicException or IOException or UnauthorizedAccessException)
        {
            _storedData.LuckyPennyLicense = previous;
            _logger.Error(e, $"Cannot store the AutoMapper license. Message: {e.Message}");
        }
    }

    /// <summary>
    /// Returns null for an empty field or a value that cannot be decrypted, so callers only ever
    /// get a usable key or null.
    /// </summary>
    private static string? DecryptLuckyPennyLicense(string? storedLicense)
    {
        if (string.IsNullOrEmpty(storedLicense)) return null;

        try
        {
            return DataProtectionHelper.Decrypt(storedLicense);
        }
        catch (Exception e) when (e is FormatException or System.Security.Cryptography.CryptographicException)
        {
            //may be an old format
            LogManager.GetCurrentClassLogger()
                .Warn(e, $"Cannot decrypt the stored AutoMapper license. Message: {e.Message}");
            return null;
        }
    }

    public void SetPreviewContent(ContentType contentType, Guid contentId, Guid previewContentId)
    {
        OriginalPreviewContentId = contentId;
        PreviewContentId = previewContentId;
        PreviewContentType = contentType;
    }

    /// <summary>
    /// PreviewContentType is left as it is. GetScheduleContentsIdsInUse ignores it once
    /// PreviewContentId is null.
    /// </summary>
    public void ResetPreviewContent()
    {
        OriginalPreviewContentId = null;
        PreviewContentId = null;
    }

    /// <summary>
    /// Collects project IDs from four sources: the schedule, the projects of scheduled showboards,
    /// the projects of playlists in use, and screen-flow variables. It then adds every project
    /// these link to, at any depth. Example: if scheduled project A links to B, and B links to C,
    /// the result is A, B and C.
    /// </summary>
    public Guid[] GetProjectsIdsInUse()
    {
        var projectsIds = new List<Guid>();

        Guid[] scheduleProjectsIds = GetScheduleContentsIdsInUse(ContentType.Project);
        projectsIds.AddRange(scheduleProjectsIds);

        Guid[] showBoardsIds = GetShowBoardsIdsInUse();
        foreach (Guid showBoardId in showBoardsIds)
        {
            projectsIds.AddRange(_showBoardsRepository.GetProjectsIds(showBoardId));
        }

        Guid[] playlistsIds = GetPlaylistsIdsInUse();
        foreach (Guid playlistId in playlistsIds)
        {
            projectsIds.AddRange(_playlistsRepository.GetProjectsIds(playlistId));
        }

        Guid[] variablesProjectsIds = GetVariablesProjectsIds();
        projectsIds.AddRange(variablesProjectsIds);

        projectsIds = projectsIds.Distinct().ToList();
        // Loops over a copy, because AddLinkedProjectsIds appends to the list while the loop runs.
        foreach (Guid projectId in projectsIds.ToArray())
        {
            AddLinkedProjectsIds(projectId, projectsIds);
        }

        return projectsIds.Distinct().ToArray();
    }

    /// <summary>
    /// Depth-first walk over linked projects. The Contains check stops at IDs already in the list,
    /// so a cycle such as A→B→A ends. IDs not found in the repository add nothing more.
    /// </summary>
    private void AddLinkedProjectsIds(Guid projectId, List<Guid> projectsIds)
    {
        PublishedProjectDto? project = _projectsRepository.Get(projectId);
        if (project == null) return;
        foreach (Guid id in project.ProjectsIds.EmptyIfNull())
        {
            if (projectsIds.Contains(id)) continue;
            projectsIds.Add(id);
            AddLinkedProjectsIds(id, projectsIds);
        }
    }

    /// <summary>
    /// Collects playlists scheduled directly, playlists inside scheduled showboards, and the
    /// children that GetChildPlaylistsIds returns for each of them. The loop runs over a copy, so
    /// children added in it are not expanded again here.
    /// </summary>
    public Guid[] GetPlaylistsIdsInUse()
    {
        var playlistsIds = new List<Guid>();

        Guid[] playlistsIdsInUse = GetScheduleContentsIdsInUse(ContentType.Playlist);
        playlistsIds.AddRange(playlistsIdsInUse);

        Guid[] showBoardsIds = GetScheduleContentsIdsInUse(ContentType.Showboard);
        foreach (Guid showBoardId in showBoardsIds)
        {
            playlistsIds.AddRange(_showBoardsRepository.GetPlaylistsIds(showBoardId));
        }

        foreach (Guid id in playlistsIds.ToArray())
        {
            playlistsIds.AddRange(_playlistsRepository.GetChildPlaylistsIds(id, false));
        }

        return playlistsIds.Distinct().ToArray();
    }

    /// <summary>
    /// Joins wayfinding IDs from variables with those of every project in use. The result is not
    /// deduplicated.
    /// </summary>
    public Guid[] GetWayFindingsIdsInUse()
    {
        var wayFindingsIds = new List<Guid>();

        Guid[] variablesWayFindings = GetVariablesWayFindingsIds();
        wayFindingsIds.AddRange(variablesWayFindings);

        Guid[] projectsIds = GetProjectsIdsInUse();
        foreach (Guid projectId in projectsIds)
        {
            wayFindingsIds.AddRange(_projectsRepository.GetWayFindingsIds(projectId));
        }

        return wayFindingsIds.ToArray();
    }

    /// <summary>
    /// Uses the folders of each project in use that the repository has. Projects that are missing,
    /// or that have no folder list, are skipped.
    /// </summary>
    public Guid[] GetFoldersIdsInUse()
    {
        var folderIds = new List<Guid>();

        Guid[] projectsIds = GetProjectsIdsInUse();
        foreach (Guid projectId in projectsIds)
        {
            var project = _projectsRepository.Get(projectId);

            if (project?.FoldersIds != null)
                folderIds.AddRange(project.FoldersIds);
        }

        return folderIds.Distinct().ToArray();
    }

    public Guid[] GetShowBoardsIdsInUse()
    {
        return GetScheduleContentsIdsInUse(ContentType.Showboard);
    }

    /// <summary>
    /// Collects IDs of one content type from four sources: the screensaver, schedule items that
    /// play now or have a next play time, the preview content, and priority content.
    /// AddIfEqualNotExists keeps each ID only once.
    /// </summary>
    private Guid[] GetScheduleContentsIdsInUse(ContentType contentType)
    {
        var contentsIds = new List<Guid>();
        // The local clock reading is labelled as Utc, so ScheduleItemLogic gets local time values
        // with no conversion.
        var now = DateTime.SpecifyKind(DateTime.Now, DateTimeKind.Utc);

        // When ScreenSaver is null, the first test is true, because a null Guid? differs from
        // Guid.Empty. The type test, which is then false, is what skips it.
        if (Schedule.ScreenSaver?.ContentId != default &&
            Schedule.ScreenSaver?.ContentType == contentType)
        {
            contentsIds.AddIfEqualNotExists(Schedule.ScreenSaver.ContentId);
        }

        ICollection<ScheduleItem> scheduleItems = Schedule.ScheduleItems.EmptyIfNull();

        // Items with no current play and no next play are dropped. Content used only by past
        // schedule entries therefore counts as not in use.
        scheduleItems = scheduleItems
            .Where(i =>
                ScheduleItemLogic.ShouldPlay(i, now) || ScheduleItemLogic.NextPlay(i, now).HasValue).ToArray();

        foreach (ScheduleItem scheduleItem in scheduleItems)
        {
            if (scheduleItem.ContentType == contentType)
            {
                contentsIds.AddIfEqualNotExists(scheduleItem.ContentId);
            }
        }

        if (PreviewContentId.HasValue && PreviewContentType == contentType)
        {
            contentsIds.AddIfEqualNotExists(PreviewContentId.Value);
        }
        
        foreach (PriorityContent priorityContent in PriorityContent.Where(x=> x.ContentType == contentType))
        {
            contentsIds.AddIfEqualNotExists(priorityContent.ContentId);
        }

        var res = contentsIds.ToArray();

        return res;
    }

    public DeviceVariable[] DeviceVariables => _storedData!.DeviceVariables;

    /// <summary>
    /// Sorts the incoming variables by Id and then by Name, and normalizes their values the same
    /// way ReadStoredData does. The stored and incoming lists can then be compared element by
    /// element whatever their order or source. With checkPlatformVariablesOnly, only variables with
    /// an empty ParentId are compared; the stored ones must also have a non-empty Id.
    /// </summary>
    public void UpdateDeviceVariables(DeviceVariable[] variables, bool checkPlatformVariablesOnly, Action? onVariablesChanged = null)
    {
        var sortedVariables = variables.OrderBy(v => v.Id).ThenBy(x => x.Name).ToArray();
        foreach (DeviceVariable sortedVariable in sortedVariables)
        {
            sortedVariable.Values = ToObjectDictionary(sortedVariable.Values);
        }

        DeviceVariable[]? storedVariables = checkPlatformVariablesOnly
            ? _storedData!.DeviceVariables?.Where(x => x.ParentId == Guid.Empty && x.Id != Guid.Empty).ToArray()
            : _storedData!.DeviceVariables;

        DeviceVariable[] updatedVariables = checkPlatformVariablesOnly
            ? sortedVariables.Where(x => x.ParentId == Guid.Empty).ToArray()
            : sortedVariables;

        // A missing stored list always counts as a change.
        if (storedVariables == null || !storedVariables.SequenceEqual(updatedVariables))
        {
            //to avoid unnecessary checking for RoomIdDeviceVariableChanged
            if (storedVariables != null)
            {
                // The check runs only when a stored list exists. The very first assignment
                // therefore never raises RoomIdDeviceVariableChanged.
                var prevRoomIdVariable = GetRoomIdDeviceVariable(_storedData!.DeviceVariables!);
                var curRoomIdVariable = GetRoomIdDeviceVariable(sortedVariables);
                if (prevRoomIdVariable != curRoomIdVariable)
                {
                    RoomIdDeviceVariableChanged?.Invoke();
                }
            }

            // The full sorted list is stored even when only platform variables were compared.
            // Child variables are replaced as well.
            _storedData!.DeviceVariables = sortedVariables;
            WriteStoredData();
            // The notification uses the method's name as the property name, so listeners must
            // watch for "UpdateDeviceVariables".
            OnPropertyChanged(nameof(UpdateDeviceVariables));
            onVariablesChanged?.Invoke();
            _publisher.Publish(new DeviceVariablesChangedMessage());
        }
    }

    private DeviceVariable? GetRoomIdDeviceVariable(DeviceVariable[] variables)
    {
        return variables.FirstOrDefault(v => v.PluginName == "roomBooking" && v.Name == "room_ID");
    }

    public string Name => _storedData!.Name;
    public int ScreenShotsInterval => _storedData!.ScreenShotsInterval;
    public bool PlatformDisableScreenshot => _storedData!.PlatformDisableScreenshot;
    public bool StoreLogs => _storedData!.StoreLogs;
    public bool StoreHistory => _storedData!.StoreHistory;
    public bool StoreFullPoPLogging => _storedData!.StoreFullPoPLogging;
    public Schedule Schedule => _storedData!.Schedule;
    public PriorityContent[] PriorityContent => _storedData!.PriorityContent;
    public double? Longitude => _storedData!.Longitude;
    public double? Latitude => _storedData!.Latitude;

    /// <summary>
    /// Normalizes the screenshot interval first: a value of zero or less becomes the default, and a
    /// value below the minimum is raised to the minimum. The settings object passed in is changed
    /// by this. Each changed field raises its own notification, except latitude and longitude. All
    /// changes are saved with a single file write.
    /// </summary>
    private void SetDeviceInfo(string name, DeviceSettingsDto settings,
        double? latitude, double? longitude)
    {
        if (settings.ScreenShotsInterval <= 0)
        {
            settings.ScreenShotsInterval = DeviceInfoData.ScreenShotsIntervalDefault;
        }

        if (settings.ScreenShotsInterval < DeviceInfoData.ScreenShotsIntervalMin)
        {
            settings.ScreenShotsInterval = DeviceInfoData.ScreenShotsIntervalMin;
        }

        bool changed = false;

        if (_storedData!.ScreenShotsInterval != settings.ScreenShotsInterval)
        {
            _storedData.ScreenShotsInterval = settings.ScreenShotsInterval;
            OnPropertyChanged(nameof(ScreenShotsInterval));
            changed = true;
        }

        if (_storedData!.StoreHistory != settings.StoreHistory)
        {
            _storedData.StoreHistory = settings.StoreHistory;
            OnPropertyChanged(nameof(StoreHistory));
            changed = true;
        }

        if (_storedData.StoreFullPoPLogging != settings.StoreFullPoPLogging)
        {
            _storedData.StoreFullPoPLogging = settings.StoreFullPoPLogging;
            OnPropertyChanged(nameof(StoreFullPoPLogging));
            changed = true;
        }

        if (_storedData!.StoreLogs != settings.StoreLogs)
        {
            _storedData.StoreLogs = settings.StoreLogs;
            OnPropertyChanged(nameof(StoreLogs));
            changed = true;
        }

        if (_storedData.PlatformDisableScreenshot != settings.PlatformDisableScreenshot)
        {
            _storedData.PlatformDisableScreenshot = settings.PlatformDisableScreenshot;
            OnPropertyChanged(nameof(PlatformDisableScreenshot));
            changed = true;
        }

        if (_storedData!.Name != name)
        {
            _storedData.Name = name;
            OnPropertyChanged(nameof(Name));
            changed = true;
        }

        // Coordinates are compared with IsEqual and a tolerance of 0.005, so tiny position changes
        // cause no write.
        if (!_storedData.Latitude.IsEqual(latitude, 0.005))
        {
            _storedData.Latitude = latitude;
            changed = true;
        }

        if (!_storedData.Longitude.IsEqual(longitude, 0.005))
        {
            _storedData.Longitude = longitude;
            changed = true;
        }

        if (changed)
        {
            WriteStoredData();
        }
    }

    /// <summary>
    /// The setter sorts by Day before comparing, so the same set in a different order causes no
    /// write or notification.
    /// </summary>
    public DeviceWorkingTime[] WorkingTimes
    {
        get => _storedData!.DeviceWorkingTimes!;
        set
        {
            DeviceWorkingTime[] res =
                value.OrderBy(v => v.Day).ToArray();
            if (_storedData!.DeviceWorkingTimes == null || !_storedData.DeviceWorkingTimes.SequenceEqual(res))
            {
                _storedData.DeviceWorkingTimes = res;
                WriteStoredData();
                OnPropertyChanged(nameof(WorkingTimes));
            }
        }
    }

    /// <summary>
    /// Sorted by the Day component before comparing, then saved and notified only on a difference.
    /// </summary>
    public DateTime[] NonWorkingDays
    {
        get => _storedData!.DeviceNonWorkingDays!;
        set
        {
            var res = value.OrderBy(v => v.Day).ToArray();
            if (_storedData!.DeviceNonWorkingDays == null || !_storedData.DeviceNonWorkingDays.SequenceEqual(res))
            {
                _storedData.DeviceNonWorkingDays = res;
                WriteStoredData();
                OnPropertyChanged(nameof(NonWorkingDays));
            }
        }
    }

    /// <summary>
    /// Sorted by Id, so that SequenceEqual ignores the order in which the platform sends licenses.
    /// </summary>
    public PluginLicense[] PluginsLicenses
    {
        get => _storedData!.PluginsLicenses!;
        set
        {
            var res = value.OrderBy(v => v.Id).ToArray();
            if (_storedData!.PluginsLicenses == null || !_storedData.PluginsLicenses.SequenceEqual(res))
            {
                _storedData.PluginsLicenses = res;
                WriteStoredData();
                OnPropertyChanged(nameof(PluginsLicenses));
            }
        }
    }

    public DevicePlugin[] DevicePlugins
    {
        get => _storedData!.DevicePlugins;
        set
        {
            var res = value.OrderBy(v => v.Id).ToArray();
            if (_storedData!.DevicePlugins == null || !_storedData.DevicePlugins.SequenceEqual(res))
            {
                _storedData.DevicePlugins = res;
                WriteStoredData();
                OnPropertyChanged(nameof(DevicePlugins));
            }
        }
    }

    /// <summary>
    /// Does nothing unless the device can reach the platform. The stored schedule is replaced only
    /// when the request succeeds. Priority content is fetched and saved even when the schedule
    /// request fails. Watchers see ScheduleInUpdating as true for the length of the call.
    /// </summary>
    public async Task UpdateSchedule()
    {
        if (!CanCommunicateToPlatform) return;
        // The scope is created before the flag is set. The action given to Scope.Begin then clears
        // it when the method leaves, on any path.
        using var _ = Scope.Begin(() => ScheduleInUpdating = false);
        ScheduleInUpdating = true;
        RALDATIA.Agent.Shared.OperationResult<Schedule> res = await _scheduleManagementClient!.Value.GetSchedule();
        if (res.Data == null)
        {
            _logger.Info($"Schedule is not received. Message: {res.Message}");
        }
        else
        {
            // Titles are filled in before the schedule is stored, so that every item shows either
            // its own title or a localized one.
            foreach (ScheduleItem scheduleItem in res.Data.ScheduleItems)
            {
                scheduleItem.ContentTitle =
                    CheckContentTitle(scheduleItem.ContentType, scheduleItem.ContentId, scheduleItem.ContentTitle);
            }

            if (res.Data.ScreenSaver != null)
            {
                res.Data.ScreenSaver.ContentTitle = CheckContentTitle(res.Data.ScreenSaver.ContentType,
                    res.Data.ScreenSaver.ContentId, res.Data.ScreenSaver.ContentTitle);
            }
        }

        if (res.IsSuccess)
        {
            // A successful response with no data stores an empty schedule rather than keeping the
            // old one.
            _storedData!.Schedule = res.Data ?? new();
        }

        // The call goes through the health service wrapper. Its last argument, null, is what the
        // wrapper returns for a failed call.
        var content = await _healthService.CallPlatformApi(() => _scheduleManagementClient.Value.GetPriorityContent(), 
            "Get priority content", null);

        _storedData!.PriorityContent = content?.Select(x => _mapper.Map<PriorityContent>(x)).ToArray()!;
        OnPropertyChanged(nameof(Schedule));
        WriteStoredData();
    }

    /// <summary>
    /// For ModuleExit, the title comes from the localized resource "Module.&lt;mapped name&gt;",
    /// where the name comes from PluginNamesMapper for the content ID. Any other content keeps its
    /// own title, or gets the localized "content not found" text when the title is empty.
    /// </summary>
    private string? CheckContentTitle(ContentType contentType, Guid contentId, string? contentTitle)
    {
        if (contentType == ContentType.ModuleExit)
            return Localization.ResourceManager.GetString($"Module.{PluginNamesMapper.Map(contentId)}");
        return !string.IsNullOrEmpty(contentTitle) ? contentTitle : Localization.ScheduleItemContentNotFound;
    }

    public string? GetDeviceVariableValue(string name, string? language)
    {
        object? obj = GetDeviceVariableValueAsObject(name, language);
        return obj?.ToString();
    }

    /// <summary>
    /// Finds the variable by name, ignoring case. It then looks up the value by language in lower
    /// case, with "en" as the default. Example: ("Room", "EN") matches a variable named "room" and
    /// reads its "en" value. Returns null if the variable or the language entry is missing.
    /// </summary>
    public object? GetDeviceVariableValueAsObject(string name, string? language)
    {
        DeviceVariable? deviceVariable = DeviceVariables.FirstOrDefault(x =>
            string.Compare(x.Name, name, CultureInfo.InvariantCulture, CompareOptions.IgnoreCase) == 0);
        if (deviceVariable == null)
        {
            return null;
        }

        deviceVariable.Values.TryGetValue(language?.ToLower() ?? "en", out object? obj);
        return obj;
    }

    /// <summary>
    /// Reads the "en" value. Throws InvalidOperationException when that value is empty or is not a
    /// Guid; the Try variants below return Guid.Empty or null instead.
    /// </summary>
    public Guid GetDeviceVariableValueAsGuid(string name)
    {
        string? s = GetDeviceVariableValue(name, "en");
        if (string.IsNullOrEmpty(s))
        {
            throw new InvalidOperationException($"Device variable '{name}' is not configured.");
        }

        if (!Guid.TryParse(s, out Guid g))
        {
            throw new InvalidOperationException($"Cannot parse Guid from device variable '{name}'");
        }

        return g;
    }

    public Guid TryGetDeviceVariableValueAsGuid(string name)
    {
        string? s = GetDeviceVariableValue(name, "en");
        if (string.IsNullOrEmpty(s))
        {
            return Guid.Empty;
        }

        return Guid.TryParse(s, out Guid g) ? g : Guid.Empty;
    }

    public int? TryGetDeviceVariableValueAsInt(string name)
    {
        string? s = GetDeviceVariableValue(name, "en");
        if (string.IsNullOrEmpty(s))
        {
            return null;
        }

        return int.TryParse(s, out int result) ? result : null;
    }

    /// <summary>
    /// Plugin licenses are fetched only after device info has been updated successfully.
    /// </summary>
    public async Task<bool> GetInitialDeviceInfo()
    {
        bool res = await UpdateDeviceInfoImplementation();
        if (res)
        {
            await UpdatePluginLicenses();
            return true;
        }

        return false;
    }

    public async Task<bool> UpdateDeviceInfo()
    {
        return await UpdateDeviceInfoImplementation();
    }

    /// <summary>
    /// Runs through the health service wrapper. A null response becomes an empty array, which still
    /// goes through the PluginsLicenses setter, so it clears stored licenses when any exist.
    /// </summary>
    public async Task UpdatePluginLicenses()
    {
        _logger.Info("Update plugin licenses.");

        await _healthService.CallPlatformApi(async () =>
        {
            QueryList<PluginLicenseDto>? pluginsLicensesDtos =
                await _userManagementClient.Value.GetPluginsLicense(_cancellationTokenSource.Token);

            _logger.Info($"Received licenses. Count: {pluginsLicensesDtos?.Items?.Count() ?? 0}");
            PluginsLicenses = pluginsLicensesDtos != null
                ? pluginsLicensesDtos.Items.EmptyIfNull().Select(PluginLicense.FromPluginLicenseDto).ToArray()
                : Array.Empty<PluginLicense>();
        }, "Get device plugins licenses", false);
    }

    /// <summary>
    /// Compares the signature, name and expiration with the stored values, and updates them in
    /// memory. The event carries the status computed from the new values. The file is not written
    /// here; the values reach disk with the next WriteStoredData call.
    /// </summary>
    private void SetDeviceLicenseInfo(string? licenseName, DateTime? expirationDate, string? sign)
    {
        if (string.CompareOrdinal(_storedData!.Sign, sign) != 0 ||
            string.CompareOrdinal(_storedData.DeviceLicenseName, licenseName) != 0 ||
            expirationDate != DeviceLicenseExpiration)
        {
            _storedData.DeviceLicenseExpiration = expirationDate;
            _storedData.DeviceLicenseName = licenseName;
            _storedData.Sign = sign;
            OnDeviceLicenseStatusChanged?.Invoke(this,
                new(expirationDate, DeviceLicenseStatus, licenseName));
        }
    }

    /// <summary>
    /// The file is rewritten only when the ID was not already in the list.
    /// </summary>
    public void AddDownloadedFile(Guid id)
    {
        if (_storedData!.DownloadedFiles.AddIfEqualNotExists(id))
        {
            WriteStoredData();
        }
    }

    /// <summary>
    /// Each non-empty value of a screen-flow variable must be JSON holding a ScreenFlowId. A value
    /// that GetObjectValue turned into a JsonElement prints back as its JSON text through ToString,
    /// so it can be parsed here. Values that fail to parse are logged and skipped; they do not stop
    /// the rest.
    /// </summary>
    public Guid[] GetVariablesProjectsIds()
    {
        var projectIds = new List<Guid>();

        DeviceVariable[] screenFlowVariables = DeviceVariables!
            .Where(v => v.Type == DeviceVariableType.ScreenFlow).ToArray();

        string?[] values = screenFlowVariables
            .SelectMany(v => v.Values.Values)
            .Where(x => !string.IsNullOrEmpty($"{x}")).Select(x => x!.ToString()).ToArray()!;

        foreach (var value in values)
        {
            try
            {
                var variable = JsonSerializer.Deserialize<ScreenFlowVariable>(value!, JsonSerializator.JsonSettings);
                if (variable!.ScreenFlowId != Guid.Empty)
                {
                    projectIds.Add(variable.ScreenFlowId);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e, $"Error process screenflow variable. Message: {e.Message}");
            }
        }

        var res = projectIds.Distinct().ToArray();

        return res;
    }

    /// <summary>
    /// Combines variable files, downloaded files, the files of each repository, and scheduled
    /// content of file types into one deduplicated array.
    /// </summary>
    public Guid[] GetFilesIdsInUse()
    {
        var filesIds = new List<Guid>(GetVariablesFilesIds());
        filesIds.AddRange(_storedData!.DownloadedFiles);
        filesIds.AddRange(_projectsRepository.GetFilesIds());
        filesIds.AddRange(_playlistsRepository.GetFilesIds());
        filesIds.AddRange(_playlistsRepository.GetFilesIds());
        filesIds.AddRange(_showBoardsRepository.GetFilesIds());
        filesIds.AddRange(_wayFindingRepository.GetFilesIds());
        filesIds.AddRange(_printQueueRepository.GetFilesIds());

        foreach (ContentType contentType in ContentTypeHelper.FilesContentTypes)
        {
            filesIds.AddRange(GetScheduleContentsIdsInUse(contentType));
        }

        return filesIds.Distinct().ToArray();
    }

    public Guid[] GetVariablesWayFindingsIds()
    {
        return GetVariablesAsGuid(DeviceVariableType.Wayfinding).ToArray();
    }

    /// <summary>
    /// Reads every non-null value of the chosen variable types as a Guid, and returns the distinct
    /// IDs. Values that are not Guids are skipped.
    /// </summary>
    private Guid[] GetVariablesAsGuid(params DeviceVariableType[] types)
    {
        var variables = new List<Guid>();
        IEnumerable<DeviceVariable> resources =
            DeviceVariables.Where(v => v.Type.In(types));

        foreach (object value in resources.SelectMany(v => v.Values.Values).Where(x => x != null))
        {
            if (Guid.TryParse(value.ToString(), out Guid g))
            {
                variables.Add(g);
            }
            else if (!_errorParseVariableFileIdReported)
            {
                _errorParseVariableFileIdReported = true; //do not overflow the log with that error 
                _logger.Error($"Cannot parse variable as Guid {value}");
            }
        }

        var res = variables.Distinct().ToArray();
        return res;
    }

    /// <summary>
    /// The data is read synchronously before the loop starts, so the loop always finds it loaded.
    /// The loop task is not awaited.
    /// </summary>
    public void Initialize()
    {
        ReadStoredData();
        _ = Task.Run(CheckLicenseExpired);
    }

    /// <summary>
    /// A missing file, or JSON that fails to deserialize, leaves a new empty DeviceInfoData. Errors
    /// from File.ReadAllText are not caught. Values are normalized after loading, so they compare
    /// equal to normalized incoming variables.
    /// </summary>
    private void ReadStoredData()
    {
        _storedData = null;

        string path = GetDataFilePath();
        if (File.Exists(path))
        {
            string s = File.ReadAllText(path);
            try
            {
                _storedData = JsonConvert.DeserializeObject<DeviceInfoData>(s);
            }
            catch (Exception)
            {
            }
        }

        _storedData ??= new();

        OnPropertyChanged(nameof(RefreshToken));

        foreach (DeviceVariable deviceVariable in _storedData.DeviceVariables)
        {
            deviceVariable.Values = ToObjectDictionary(deviceVariable.Values);
        }
    }

    /// <summary>
    /// Rewrites the whole file on every call. Reading uses Newtonsoft.Json and writing uses
    /// System.Text.Json, so DeviceInfoData must round-trip under both.
    /// </summary>
    private void WriteStoredData()
    {
        using var lk =_writeLock.EnterScope();
        _logger.Info($"Write data. Licenses: {_storedData!.PluginsLicenses.Length}");
        string s = JsonSerializer.Serialize(_storedData, new JsonSerializerOptions() { WriteIndented = true });
        File.WriteAllText(GetDataFilePath(), s);
    }

    public bool IsApplicationOnlineMode => _appSettingsProvider.GetValueOrDefault<bool>("Application.OnlineMode");

    public DateTime? DeviceLicenseExpiration => _storedData!.DeviceLicenseExpiration;

    public string? DeviceLicenseName => _storedData!.DeviceLicenseName;

    /// <summary>
    /// Returns NotConfigured when there is no expiration date, or when the signature over the
    /// device ID and the invariant-culture expiration string fails. Otherwise it compares days left
    /// on the local clock: more than 20 gives Ok, fewer than 0 gives Expired, and 0 to 20 gives
    /// ExpireSoon. Example: 25 days left gives Ok, 10 gives ExpireSoon, −1 gives Expired. The
    /// signature is checked on every read.
    /// </summary>
    public DeviceLicenseStatus DeviceLicenseStatus
    {
        get
        {
            if (!(_storedData!.DeviceLicenseExpiration is { } licenseExpiration))
                return DeviceLicenseStatus.NotConfigured;
            // The invariant-culture format must match the text that was signed, or verification
            // fails.
            string strLicenseExpiration = licenseExpiration.ToString(CultureInfo.InvariantCulture);
            bool verifySign = _cryptoService.VerifySignForDevice(
                _storedData.Sign,
                DeviceId,
                strLicenseExpiration);

            if (!verifySign)
            {
                return DeviceLicenseStatus.NotConfigured;
            }

            if ((licenseExpiration - DateTime.Now).TotalDays > 20) return DeviceLicenseStatus.Ok;
            if ((licenseExpiration - DateTime.Now).TotalDays < 0)
                return DeviceLicenseStatus.Expired;
            if ((licenseExpiration - DateTime.Now).TotalDays <= 20)
                return DeviceLicenseStatus.ExpireSoon;
            return DeviceLicenseStatus.Expired;
        }
    }

    public string? DeviceGroupName
    {
        get => _storedData!.DeviceGroupName;
        // Notifies on change but does not write the file.
        private set
        {
            if (string.CompareOrdinal(_storedData!.DeviceGroupName, value) != 0)
            {
                _storedData.DeviceGroupName = value;
                OnPropertyChanged(nameof(DeviceGroupName));
            }
        }
    }

    public bool ScheduleInUpdating
    {
        get => _scheduleUpdating;
        private set => SetProperty(ref _scheduleUpdating, value);
    }

    /// <summary>
    /// Waits a random 0 to 5 minutes before the first pass, then records the current status so that
    /// an unchanged status raises no event. If that first wait is cancelled, the method ends. Each
    /// pass then refreshes device info when needed, raises an event if the status changed, and
    /// waits five minutes.
    /// </summary>
    private async Task CheckLicenseExpired()
    {
        try
        {
            await Task.Delay(new Random().Next((int)_checkDataLicenseExpiredInterval.TotalMilliseconds), _cancellationTokenSource.Token);
            _previousDeviceLicenseStatus = DeviceLicenseStatus;
        }
        catch
        {
            return;
        }

        while (true)
        {
            // No license check or refresh can run without a device ID, so the loop polls every
            // second until one is set.
            if (DeviceId == Guid.Empty)
            {
                await Task.Delay(1000);
                continue;
            }

            try
            {
                if (_cancellationTokenSource.IsCancellationRequested) break;

                // A refresh happens in online mode when four hours have passed since the last
                // recorded check, or while the device ID flag is still false.
                if (IsApplicationOnlineMode &&
                    (DateTime.UtcNow - _prevCheckLicenseExpired > _checkLicenseExpiredInterval || !_deviceIdSet))
                {
                    await UpdateDeviceInfoImplementation();
                }

                var dls = DeviceLicenseStatus;
                if (dls != _previousDeviceLicenseStatus)
                {
                    OnDeviceLicenseStatusChanged?.Invoke(this,
                        new(DeviceLicenseExpiration, dls, DeviceLicenseName));
                }

                _previousDeviceLicenseStatus = dls;

                await Task.Delay(_checkDataLicenseExpiredInterval, _cancellationTokenSource.Token);
            }
            catch (OperationCanceledException)
            {
                _logger.Info("CheckLicenseExpired loop canceled.");
            }
            catch (Exception e)
            {
                // Other failures are logged, and the loop pauses five seconds before trying again.
                _logger.Fatal(e, $"CheckLicenseExpired fail. Message: {e.Message}");
                await Task.Delay(5000, _cancellationTokenSource.Token);
            }
        }
    }

    /// <summary>
    /// Returns clones of stored licenses whose signature matches the plugin name followed by the
    /// invariant-culture expiration date, checked for this device. Clones that fail are dropped.
    /// The Sign is blanked on the clone only, so the stored data keeps its signature.
    /// </summary>
    public PluginLicense[] GetPluginsLicenses()
    {
        var res = _storedData!.PluginsLicenses?
            .Select(i =>
            {
                var dto = (PluginLicense)i.Clone();
                string strExpirationDate = dto.Plugin!.Name + dto.ExpirationDate.ToString(CultureInfo.InvariantCulture);
                dto.Sign = string.Empty;
                return _cryptoService.VerifySignForDevice(i.Sign, DeviceId, strExpirationDate) ? dto : null;
            }).Where(i => i != null).ToArray();

        return res!;
    }

    public void Shutdown()
    {
        // Stops the license loop.
        _cancellationTokenSource.Cancel();
        _cancellationTokenSource.Dispose();
    }

    /// <summary>
    /// Copies the values into a new dictionary. Each non-null value is converted from its ToString
    /// text by GetObjectValue, and nulls stay null.
    /// </summary>
    private static Dictionary<string, object?> ToObjectDictionary(IDictionary<string, object?> src)
    {
        return src.ToDictionary(k => k.Key, v => v.Value != null ? GetObjectValue(v.Value.ToString()!) : null);
    }

    /// <summary>
    /// Text starting with "{" becomes a JsonElement. Text starting with "[" becomes an object array
    /// whose items are each converted again from their text. Anything else, or text that fails to
    /// parse, stays a string. Example: "[1,\"a\"]" gives the strings "1" and "a". Running it twice
    /// gives the same shape.
    /// </summary>
    private static object? GetObjectValue(string value)
    {
        object? res;
        try
        {
            if (value.StartsWith("{"))
            {
                res = JsonSerializer.Deserialize<object>(value);
            }
            else if (value.StartsWith("["))
            {
                object[]? strings = JsonSerializer.Deserialize<object[]>(value);
                res = strings?.Select(i => GetObjectValue(i.ToString()!)).ToArray();
            }
            else
            {
                res = value;
            }
        }
        catch (Exception)
        {
            res = value;
        }

        return res;
    }
}
