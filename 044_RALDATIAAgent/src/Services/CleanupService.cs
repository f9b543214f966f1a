/*
 * Removes locally stored content and runtime state that the device no longer needs. The static
 * part compares the device id and base URL saved in RuntimeData.json with the current ones. When
 * they differ it deletes the device-info and failed-request data files, then saves the new pair;
 * DeleteContentFolders wipes all content folders in one call. The instance part asks the device
 * info provider which playlist, show board, way-finding, project, folder and file ids are still in
 * use, and removes everything else from the repositories and from disk.
 */
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using Newtonsoft.Json;
using System;
using System.IO;
using System.Linq;

namespace RALDATIA.Agent.Services
{
    internal class CleanupService : ICleanupService
    {
        /// <summary>
        /// Name of the JSON file that holds the device id and base URL from the last run, resolved
        /// through FileHelper.BuildFullPath.
        /// </summary>
        private static readonly string StoredDataFileName = "RuntimeData.json";

        private readonly IPlaylistsRepository _playlistsRepository;
        private readonly IShowBoardsRepository _showBoardsRepository;
        private readonly IProjectsRepository _projectsRepository;
        private readonly IWayFindingRepository _wayFindingRepository;
        private readonly IFoldersRepository _foldersRepository;
        private readonly IDeviceInfoProvider _deviceInfoProvider;
        private readonly global::NLog.Logger _logger = global::NLog.LogManager.GetCurrentClassLogger();
        public CleanupService(IPlaylistsRepository playlistsRepository,
            IDeviceInfoProvider deviceInfoProvider, IShowBoardsRepository showBoardsRepository, IProjectsRepository projectsRepository,
            IWayFindingRepository wayFindingRepository, IFoldersRepository foldersRepository)
        {
            _playlistsRepository = playlistsRepository;
            _deviceInfoProvider = deviceInfoProvider;
            _showBoardsRepository = showBoardsRepository;
            _projectsRepository = projectsRepository;
            _wayFindingRepository = wayFindingRepository;
            _foldersRepository = foldersRepository;
        }

        public static void CleanupRuntimeDataIfNecessary(Guid currentDeviceId, string currentBaseUrl)
        {
            var storedData = ReadStoredData();

            // A stored empty DeviceId (missing file) does not count as a device change, but any
            // differing BaseUrl does, including a stored null against a non-null current URL.
            // Example: stored (A, U) and current (B, U) gives a reset; stored (Empty, U) and
            // current (A, U) gives none.
            var hasBeenReset = (storedData.DeviceId != Guid.Empty && storedData.DeviceId != currentDeviceId)
                                || storedData.BaseUrl != currentBaseUrl;

            if (hasBeenReset)
            {
                CleanupRuntimeData();
            }

            // Written whenever either value differs, so the Empty-to-A case above saves A without
            // deleting anything, while an unchanged pair leaves the file untouched.
            if (storedData.DeviceId != currentDeviceId || storedData.BaseUrl != currentBaseUrl)
            {
                WriteStoredData(new RuntimeData
                {
                    DeviceId = currentDeviceId,
                    BaseUrl = currentBaseUrl,
                });
            }
        }

        public static void DeleteContentFolders()
        {
            // Missing folders are skipped; any other error stops the sequence, so folders listed
            // after the failing one are left in place.
            try
            {
                if (Directory.Exists(FilesHelper.ProjectsFolderPath)) Directory.Delete(FilesHelper.ProjectsFolderPath, true);
                if (Directory.Exists(FilesHelper.PlaylistsFolderPath)) Directory.Delete(FilesHelper.PlaylistsFolderPath, true);
                if (Directory.Exists(FilesHelper.ShowBoardsFolderPath)) Directory.Delete(FilesHelper.ShowBoardsFolderPath, true);
                if (Directory.Exists(FilesHelper.WayFindingsFolderPath)) Directory.Delete(FilesHelper.WayFindingsFolderPath, true);
                if (Directory.Exists(FilesHelper.FilesFolderPath)) Directory.Delete(FilesHelper.FilesFolderPath, true);
                if (Directory.Exists(FilesHelper.FoldersFolderPath)) Directory.Delete(FilesHelper.FoldersFolderPath, true);
                if (Directory.Exists(FilesHelper.CookiesPath)) Directory.Delete(FilesHelper.CookiesPath, true);
            }
            catch (Exception)
            {
                // ignored
            }

        }
        /// <summary>
        /// Removes the data files kept by DeviceInfoProvider and FailedRequestsService, so both
        /// start without data from the previous device or server; File.Delete does not throw when a
        /// file is absent.
        /// </summary>
        private static void CleanupRuntimeData()
        {
            File.Delete(DeviceInfoProvider.GetDataFilePath());
            File.Delete(FailedRequestsService.GetDataFilePath());
        }
        private static string GetDataFilePath()
        {
            return FileHelper.BuildFullPath(StoredDataFileName);
        }

        /// <summary>
        /// With no file this returns a RuntimeData whose DeviceId is Guid.Empty and BaseUrl is
        /// null, which the checks above treat as a first run for the id.
        /// </summary>
        private static RuntimeData ReadStoredData()
        {
            var fileName = GetDataFilePath();
            if (File.Exists(fileName))
            {
                var existingContent = File.ReadAllText(fileName);
                return JsonConvert.DeserializeObject<RuntimeData>(existingContent)!;
            }

            return new RuntimeData();
        }

        private static void WriteStoredData(RuntimeData data)
        {
            // Overwrites the whole file with indented JSON of both properties.
            File.WriteAllText(GetDataFilePath(), JsonConvert.SerializeObject(data, Formatting.Indented));
        }

        public void CleanPlaylists()
        {
            CleanItems(_playlistsRepository, _deviceInfoProvider.GetPlaylistsIdsInUse(), "playlist");
        }

        public void CleanShowBoards()
        {
            CleanItems(_showBoardsRepository, _deviceInfoProvider.GetShowBoardsIdsInUse(), "showBoard");
        }

        public void CleanWayFindings()
        {
            CleanItems(_wayFindingRepository, _deviceInfoProvider.GetWayFindingsIdsInUse(), "wayFinding");
        }

        /// <summary>
        /// Takes a set difference: every id the repository holds that is not in itemsInUse is
        /// logged under the given name and removed one by one. Example: repository ids {1,2,3} with
        /// {2} in use removes 1 and 3. An empty itemsInUse removes everything, and in-use ids
        /// missing from the repository are ignored.
        /// </summary>
        public void CleanItems(IBaseRepository repository, Guid[] itemsInUse, string name)
        {
            var currentPlaylists = repository.GetIds();
            var filesToDelete = currentPlaylists.Except(itemsInUse);
            foreach (var itemId in filesToDelete)
            {
                _logger.Trace($"Delete {name} '{itemId}'");
                repository.Remove(itemId);
            }
        }

        /// <summary>
        /// Removes root projects no longer in use from the repository, then deletes files in the
        /// projects folder that match no in-use id, and clears the browser cache of each deleted
        /// project.
        /// </summary>
        public void CleanProjects()
        {
            var currentProjects = _deviceInfoProvider.GetProjectsIdsInUse();
            var currentRootProjects = _projectsRepository.GetRootProjectsIds();                      
            _projectsRepository.Remove(currentRootProjects.Except(currentProjects).ToArray());
            var projectsIdsStrings = currentProjects.Select(x => x.ToString()).ToArray();

            if (Directory.Exists(FilesHelper.ProjectsFolderPath))
            {
                var projectFilesToDelete = Directory.GetFiles(FilesHelper.ProjectsFolderPath)
                    .Where(x => projectsIdsStrings.All(c => !x.Contains(c))).ToArray();
                foreach (var filePath in projectFilesToDelete)
                {
                    _logger.Trace("Delete project files: '" + filePath + "'");
                    File.Delete(filePath);
                    var fileName = Path.GetFileName(filePath);
                    // The project id is the file name up to its first dot, e.g. "<guid>.json"
                    // yields the guid whose cache is cleared.
                    var projectIdAsString = fileName.Substring(0, fileName.IndexOf('.'));
                    var projectId = Guid.Parse(projectIdAsString);
                    Player.CefCacheHelper.DeleteCacheByContentId(projectId);
                }
            }
        }

        /// <summary>
        /// Uses the same set difference as CleanItems, but removes the whole array in one
        /// repository call.
        /// </summary>
        public void CleanFolders()
        {
            var currentFolders = _deviceInfoProvider.GetFoldersIdsInUse();
            var foldersInDb = _foldersRepository.GetIds();

            var foldersToDelete = foldersInDb.Except(currentFolders).ToArray();
            _foldersRepository.Remove(foldersToDelete);
        }

        public void CleanFiles()
        {
            CleanFiles(FilesHelper.FilesFolderPath, _deviceInfoProvider.GetFilesIdsInUse());
        }

        /// <summary>
        /// Each subfolder of folder is one file item, and a subfolder whose path contains none of
        /// the in-use ids is deleted recursively. An IOException on one deletion is logged at debug
        /// level and the loop continues with the next.
        /// </summary>
        private void CleanFiles(string folder, Guid[] currentFiles)
        {
            var currentFilesStrings = currentFiles.Select(x => x.ToString()).ToArray();
            if (Directory.Exists(folder))
            {
                var filesToDelete = Directory.GetDirectories(folder)
                    .Where(x => currentFilesStrings.All(c => !x.Contains(c))).ToArray();
                foreach (var itemId in filesToDelete)
                {
                    _logger.Trace("Delete items '" + itemId + "'");
                    try
                    {
                        Directory.Delete(itemId, true);
                    }
                    catch (IOException e)
                    {
                        _logger.Debug(e);
                    }
                }
            }
        }
        /// <summary>
        /// Shape of RuntimeData.json; the init-only properties are set only on creation or
        /// deserialization.
        /// </summary>
        private class RuntimeData
        {
            public Guid DeviceId { get; init; }
            public string? BaseUrl { get; init; }
        }
    }
}
