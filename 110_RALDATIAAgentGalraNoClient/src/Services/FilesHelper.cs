/*
 * Static helpers that map content ids to paths under folders set through static properties, and
 * read cached files and metadata from them. Those folder properties must be assigned before use,
 * because Path.Combine throws on null. Each file id gets its own folder, dir/id/, which holds the
 * content as id or id.page, the metadata as id.json and parts named by checksum. Project configs
 * lie directly in ProjectsFolderPath as projectId.yy-MM-dd HH-mm-ss.json.
 */
using RALDATIA.Agent.Shared.Models;
using Newtonsoft.Json;
using NLog;
using System;
using System.IO;
using System.Linq;
using System.Windows.Media.Imaging;

namespace RALDATIA.Agent.GalraNoClient.Services;

public class FilesHelper
{
    private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    public static String ProjectMetaPostfix = ".meta";

    public static string LogsFolderPath { get; set; }
    public static string ProjectsFolderPath { get; set; }
    public static string UpdatesFolderPath { get; set; }
    public static string FilesFolderPath { get; set; }
    public static string PlaylistsFolderPath { get; set; }
    public static string ShowBoardsFolderPath { get; set; }
    public static string WayFindingsFolderPath { get; set; }
    public static string FoldersFolderPath { get; set; }
    public static string RendererFolderPath { get; set; }

    public static string RendererVersionFilePath => Path.Combine(RendererFolderPath, "version.txt");

    public static string CookiesPath { get; set; }

    public static ClientFileDto GetFileMetadata(Guid fileId)
    {
        return GetFileMetadata(FilesFolderPath, fileId.ToString());
    }

    public static ClientFileDto GetFileMetadata(string folder, Guid fileId)
    {
        return GetFileMetadata(folder, fileId.ToString());
    }

    private static ClientFileDto GetFileMetadata(string folder, string fileId)
    {
        try
        {
            var metadataFilePath = GetFileMetadataPath(folder, fileId);

            if (!File.Exists(metadataFilePath))
            {
                return null;
            }

            var metadata = File.ReadAllText(metadataFilePath);
            var fileInfo = JsonConvert.DeserializeObject<ClientFileDto>(metadata);

            if(fileInfo != null)
            {
                // DownloadDate comes from the metadata file's last write time, not from the JSON,
                // so it shows when the metadata was saved locally.
                fileInfo.DownloadDate = File.GetLastWriteTime(metadataFilePath);
            }
            else
            {
                Logger.Warn("File Metadata is not valid.");
            }

            return fileInfo;
        }
        catch (Exception ex)
        {
            // Read or parse errors are logged and become null, so to callers they look the same as
            // a missing file.
            Logger.Error(ex, "Error read file Metadata. Message: " + ex.Message);
            return null;
        }
    }

    public static Stream GetFileStream(Guid fileId, int page = -1)
    {
        return GetFileStream(FilesFolderPath, fileId.ToString(), page);
    }

    public static Stream GetFileStream(string folder, string fileId, int page = -1)
    {
        var path = GetFilePath(folder, fileId, page);

        if (!File.Exists(path))
        {
            return null;
        }

        // The caller owns the returned stream and must dispose it. A missing file gives null, not
        // an exception.
        return new FileStream(path, FileMode.Open, FileAccess.Read);
    }

    public static string GetFileMetadataPath(string fileDirectory, string fileName)
    {
        return Path.Combine(GetFileFolder(fileDirectory, fileName), fileName + ".json");
    }

    public static string GetFileFolder(string fileDirectory, string fileName)
    {
        return Path.Combine(fileDirectory, fileName);
    }

    public static string GetFilePath(string fileDirectory, string fileId, int page = -1)
    {
        // A negative page adds no suffix. Example: id "abc", page 2 gives dir/abc/abc.2, while the
        // default -1 gives dir/abc/abc.
        return Path.Combine(GetFileFolder(fileDirectory, fileId), fileId + (page >= 0 ? ("." + page) : string.Empty));
    }

    public static BitmapImage GetFileAsBitmapImage(string filePath)
    {
        if (!File.Exists(filePath))
        {
            return null;
        }

        var bitmap = new BitmapImage();

        using (var fs = File.OpenRead(filePath))
        {
            bitmap.BeginInit();
            // OnLoad reads all pixels during EndInit, so the stream can be closed when the using
            // block ends. Freeze then lets the bitmap be used from other threads.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = fs;
            bitmap.EndInit();
        }

        bitmap.Freeze();

        return bitmap;
    }

    public static string[] GetExistProjectConfigs(Guid projectId)
    {
        if (!Directory.Exists(ProjectsFolderPath))
        {
            return Array.Empty<string>();
        }

        // Matches projectId.anything.json but drops any path containing ".meta", so metadata files
        // next to the configs are never returned.
        return Directory.GetFiles(ProjectsFolderPath, $"{projectId}.*.json").Where(x => !x.Contains(ProjectMetaPostfix)).ToArray();
    }

    public static string GetProjectConfigPath(Guid projectId, DateTime publishedDateTime)
    {
        // The publish time is formatted with hyphens instead of colons so that it is valid in a
        // file name, and it is truncated to seconds.
        return Path.Combine(ProjectsFolderPath, $"{projectId}.{publishedDateTime:yy-MM-dd HH-mm-ss}.json");
    }

    public static string GetPartPath(string fileDirectory, string fileId, string checksum)
    {
        return Path.Combine(GetFileFolder(fileDirectory, fileId), checksum);
    }

    public static string GetProjectConfig(Guid projectId)
    {
        // Takes the first name Directory.GetFiles returns, without sorting. When several published
        // versions exist, which one is read depends on the order the file system gives.
        var fileName = GetExistProjectConfigs(projectId).FirstOrDefault();

        if (string.IsNullOrEmpty(fileName))
        {
            return null;
        }

        var content = File.ReadAllText(fileName);

        return content;
    }
}
