/*
 * Collects the .log files created in a given period from the top level of the local logs folder,
 * zips them into a temporary archive in that same folder, and uploads the archive to the remote
 * file storage in a support folder. The upload takes two steps: first a file record is created
 * with the final length, then the stream is sent in parts through FilesClientHelper. Failures are
 * logged rather than thrown, and the temporary archive is removed on every exit path.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.Helpers;
using RALDATIA.Agent.GalraNoClient.Services;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common;
using NLog;
using GalraNo.FileStorage.Abstractions.Clients;
using GalraNo.FileStorage.Abstractions.Models;

namespace RALDATIA.Agent.Services;

public class DeviceLogsExporter : IDeviceLogsExporter
{
    private const string DeviceLogsFolder = "DeviceLogs_for_support";
    private readonly IFilesClient _filesClient;
    private readonly IAppSettingsProvider _appSettingsProvider;
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    public DeviceLogsExporter(IFilesClient filesClient, IAppSettingsProvider appSettingsProvider)
    {
        _filesClient = filesClient;
        _appSettingsProvider = appSettingsProvider;
    }

    public async Task ExportDeviceLogs(DateTime startDate, DateTime endDate, CancellationToken cancellationToken)
    {
        // The random name keeps separate exports apart, and the .zip extension keeps the archive
        // out of the *.log filter below.
        var zipPath = Path.Combine(FilesHelper.LogsFolderPath, Path.GetRandomFileName() + ".zip");
        try
        {
            // The remote name carries only the start date, so two exports that start on the same
            // day get the same name.
            var fileName = $"device_logs_{startDate:yyyy_MM_dd}.zip";

            var directoryInfo = new DirectoryInfo(FilesHelper.LogsFolderPath);

            // Both bounds are inclusive and are compared against each file's creation time; an
            // empty result uploads nothing and logs nothing.
            var logFiles = directoryInfo.EnumerateFiles("*.log", SearchOption.TopDirectoryOnly).Where(x => x.CreationTime >= startDate && x.CreationTime <= endDate).ToArray();
            if (logFiles.Any())
            {
                var maxExportLogsSizeMb = _appSettingsProvider.GetValueOrDefault("Application.MaxExportLogsSizeMb", 100);
                var logFilesSize = logFiles.Sum(x => x.Length);
                // With the default limit of 100 the cap is 104,857,600 bytes; a larger set is
                // refused before anything is zipped or sent.
                if (logFilesSize> maxExportLogsSizeMb * 1024 * 1024)
                {
                    _logger.Error($"Log files size is {Math.Round(logFilesSize / (1024.0 * 1024.0), 2)}MB of the period: ['{startDate:d} - '{endDate:d}'], but should't be more than {maxExportLogsSizeMb}MB. Try to decriase logs export period.");
                    return;
                }
                
                ZipHelper.CreateZipArchiveFromFiles(zipPath, logFiles.Select(x => x.FullName));

                // This stream is disposed when the block ends, which is before the finally block
                // deletes the archive.
                await using var fileStream = new FileStream(zipPath, FileMode.Open, FileAccess.Read);

                var createFileDto = new CreateFileDto
                {
                    Name = fileName,
                    ContentType = "application/zip",
                    FolderName = DeviceLogsFolder,
                    CreateOrRestoreFolder = true,
                    ContentLength = fileStream.Length
                };

                var fileId = await _filesClient.CreateFile(createFileDto, cancellationToken);

                await FilesClientHelper.UploadFileInParts(_filesClient, fileId, fileStream, cancellationToken);
            }
        }
        catch (Exception e)
        {
            _logger.Error(e, $"Failed to send logs of the period: ['{startDate:d}' - '{endDate:d}'].");
        }
        finally
        {
            if (File.Exists(zipPath))
            {
                File.Delete(zipPath);
            }
        }
    }
}
