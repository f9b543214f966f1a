/*
 * A client for a remote file-storage HTTP API. Most methods build a relative URL under the "Files"
 * or "Folders" routes and call the injected HttpClient through shared extension helpers. Bulk
 * lookups by id pass a per-part private method to GetDataInParts. A second, self-created
 * HttpClient fetches absolute download URLs. DownloadFileInParts downloads a file in
 * checksum-verified byte ranges into a temporary folder next to the destination. It saves the
 * file's metadata beside it as "<name>.meta.json", so an interrupted download can resume.
 */
using Microsoft.Extensions.Logging;
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Extensions;
using GalraNo.Common.Domain.Enums;
using GalraNo.Common.Models.Helpers;
using GalraNo.Common.Models.Interfaces;
using GalraNo.FileStorage.Abstractions;
using GalraNo.FileStorage.Abstractions.Clients;
using GalraNo.FileStorage.Abstractions.Models;
using GalraNo.FileStorage.Abstractions.Models.ExtStorageFolder;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.FileStorage.Client
{
    /// <summary>
    /// Implements both the agent and client interfaces with one set of methods.
    /// </summary>
    public class FilesClient : IFilesClientAgent, IFilesClient
    {
        private readonly HttpClient _httpClient;
        /// <summary>
        /// Used only for absolute URLs (part downloads and DownloadFileNoHeader). This class sets
        /// no base address or default headers on it, unlike the injected client.
        /// </summary>
        private readonly HttpClient _filesClient = new();
        private readonly ILogger<FilesClient> _logger;
        private static readonly string FoldersControllerUrl = "Folders";
        private static readonly string FilesControllerUrl = "Files";

        /// <summary>
        /// The injected client's timeout is raised to 10 minutes, which affects every user of that
        /// HttpClient instance. HttpClient throws InvalidOperationException if Timeout is changed
        /// after it has sent a request, so this must run before first use.
        /// </summary>
        public FilesClient(HttpClient httpClient, ILogger<FilesClient> logger)
        {
            _httpClient = httpClient;
            _logger = logger;
            _httpClient.Timeout = TimeSpan.FromMinutes(10);
        }

        /// <summary>
        /// Sets ContentTitle in place on Document-type models only; other models are left
        /// untouched. Ids are de-duplicated before the lookup, so several models pointing at one
        /// file cost a single id in the request. A model whose id is not among the returned names
        /// gets a null title.
        /// </summary>
        public async Task LoadContentModelsTitles(IContentModel[] contentModels, CancellationToken cancellationToken)
        {
            IContentModel[] fileContentModels = contentModels.Where(x => x.ContentType == ContentType.Document).ToArray();
            Guid[] fileIds = fileContentModels.Select(x => x.ContentId).Distinct().ToArray();
            FileNameDto[] files = await GetFilesNames(fileIds, cancellationToken);
            foreach (var fileContentModel in fileContentModels)
            {
                FileNameDto file = files.FirstOrDefault(x => x.Id == fileContentModel.ContentId);
                fileContentModel.ContentTitle = file?.Name;
            }
        }

        public async Task<FileDto> GetFile(Guid filesId, CancellationToken cancellationToken)
        {
            FileDto folder = await _httpClient.Get<FileDto>(string.Format("{0}/{1}", FilesControllerUrl, filesId),
                cancellationToken);
            return folder;
        }

        public async Task<Guid> CreateFile(CreateFileDto command, CancellationToken cancellationToken)
        {
            return await _httpClient.Post<Guid>(FilesControllerUrl, command, cancellationToken);
        }

        public async Task UpdateFile(UpdateFileDto command, CancellationToken cancellationToken)
        {
            await _httpClient.Put(FilesControllerUrl, command, cancellationToken);
        }

        /// <summary>
        /// Sends raw bytes with a PUT. contentType and content are required, and contentLength must
        /// be positive on every call. contentLength is sent only as the total inside Content-Range.
        /// </summary>
        public async Task UploadFile(Guid fileId, string contentType, long contentLength, byte[] content, long? from = null,
            long? to = null, CancellationToken cancellationToken = default)
        {
            if (string.IsNullOrWhiteSpace(contentType))
                throw new ArgumentNullException(nameof(contentType));

            if (contentLength <= 0)
                throw new ArgumentException("Should be more than 0.", nameof(contentLength));

            if (content == null)
                throw new ArgumentNullException(nameof(content));

            using var request = new HttpRequestMessage(HttpMethod.Put, $"files/{fileId}/upload");

            request.Content = new ByteArrayContent(content);
            request.Content.Headers.ContentType = new MediaTypeHeaderValue(contentType);

            // A range header is added only when both bounds are given. For example, from=0,
            // to=1023, contentLength=4096 gives "bytes 0-1023/4096". If only one bound is given,
            // it is ignored.
            if (from.HasValue && to.HasValue)
            {
                request.Content.Headers.ContentRange = new ContentRangeHeaderValue(from.Value, to.Value, contentLength);
            }

            var response = await _httpClient.SendAsync(request, cancellationToken);

            await response.EnsureSuccessStatusCodeReadContent();
        }

        public async Task<Guid> CopyFile(Guid fileId, CopyFileDto data, CancellationToken cancellationToken)
        {
            return await _httpClient.Post<Guid>($"{FilesControllerUrl}/{fileId}/copy", data, cancellationToken);
        }

        public async Task ChangeFolder(Guid fileId, Guid? folderId, CancellationToken cancellationToken)
        {
            UpdateFileFolderDto changeFolderDto = new UpdateFileFolderDto
            {
                FolderId = folderId
            };

            await _httpClient.Put($"{FilesControllerUrl}/{fileId}/changeFolder", changeFolderDto, cancellationToken);
        }

        /// <summary>
        /// GetDataInParts receives a callback that takes an id array and returns names for those
        /// ids. The same pattern is used by GetFilesUrls, GetFilesProperties and
        /// GetFoldersFilesIds.
        /// </summary>
        public async Task<FileNameDto[]> GetFilesNames(Guid[] filesIds, CancellationToken cancellationToken)
        {
            return await filesIds.GetDataInParts(ids => GetFilesNamesPart(ids, cancellationToken));
        }

        public async Task CopyFileContent(Guid sourceFileId, Guid destinationFileId, CancellationToken cancellationToken)
        {
            await _httpClient.Put($"{FilesControllerUrl}/copy-content",
                new CopyFileContentDto
                {
                    DestinationFileId = destinationFileId,
                    SourceFileId = sourceFileId
                },
                cancellationToken);
        }

        private async Task<FileNameDto[]> GetFilesNamesPart(Guid[] fileIds, CancellationToken cancellationToken)
        {
            return await GetFilesDataPart<FileNameDto>($"{FilesControllerUrl}/names", fileIds, cancellationToken);
        }

        public async Task<FileUrlDto[]> GetFilesUrls(Guid[] filesIds, UrlType urlType,
            DateTime? expires, CancellationToken cancellationToken)
        {
            return await filesIds.GetDataInParts(b => GetFilesUrlsPart(b, urlType, expires, cancellationToken));
        }

        private async Task<FileUrlDto[]> GetFilesUrlsPart(Guid[] fileIds, UrlType urlType,
            DateTime? expires, CancellationToken cancellationToken)
        {
            // urlType is always sent. expires goes through AddParameterIfDefined, so a null expiry
            // is handled by that helper.
            var url = $"{FilesControllerUrl}/urls"
                .AddParameter("urlType", urlType)
                .AddParameterIfDefined("expires", expires);

            return await GetFilesDataPart<FileUrlDto>(url, fileIds, cancellationToken);
        }

        /// <summary>
        /// Shared by the names and URLs lookups. The ids are appended as a "fileIds" query
        /// parameter to whatever URL the caller built.
        /// </summary>
        private async Task<T[]> GetFilesDataPart<T>(string url, Guid[] fileIds, CancellationToken cancellationToken)
        {
            url = url.AddParameter("fileIds", fileIds);
            return await _httpClient.Get<T[]>(url,
                cancellationToken);
        }

        public async Task<FolderDto> GetCompanyRootFolder(CancellationToken cancellationToken)
        {
            return await _httpClient.Get<FolderDto>($"{FoldersControllerUrl}/company", cancellationToken);
        }

        public async Task<T> GetFileProperty<T>(Guid fileId, string key, CancellationToken cancellationToken)
        {
            string value = await _httpClient.Get<string>($"{FilesControllerUrl}/{fileId}/property/{key}", cancellationToken);
            return value.Convert<T>();
        }

        public async Task<FilePropertyDto[]> GetFilesProperties(Guid[] fileIds, string key, CancellationToken cancellationToken)
        {
            return await fileIds.GetDataInParts(ids => GetFilesPropertiesDataPart(ids, key, cancellationToken));
        }

        /// <summary>
        /// Builds its own URL instead of using GetFilesDataPart because it also needs the "key"
        /// parameter.
        /// </summary>
        private async Task<FilePropertyDto[]> GetFilesPropertiesDataPart(Guid[] fileIds, string key, CancellationToken cancellationToken)
        {
            string url = $"{FilesControllerUrl}/properties";
            url = url.AddParameter("fileIds", fileIds);
            url = url.AddParameter("key", key);
            return await _httpClient.Get<FilePropertyDto[]>(url, cancellationToken);
        }

        public Task<Guid[]> GetFoldersFilesIds(Guid[] foldersIds, CancellationToken cancellationToken)
        {
            return foldersIds.GetDataInParts(ids => GetFoldersFilesIdsPart(ids, cancellationToken));
        }

        private Task<Guid[]> GetFoldersFilesIdsPart(Guid[] foldersIds, CancellationToken cancellationToken)
        {
            return _httpClient.Get<Guid[]>($"{FoldersControllerUrl}/content/files/ids".AddParameter("foldersIds", foldersIds), cancellationToken);
        }

        public async Task<Guid> CreateAndUploadFile(string name, string contentType, Stream content, CancellationToken cancellationToken)
        {
            return await CreateAndUploadFile(name, contentType, content, null, cancellationToken);
        }

        /// <summary>
        /// Buffers the whole stream in memory before posting. A seekable stream is rewound first,
        /// so the entire content is sent. A non-seekable stream is read from its current position.
        /// No existing file id is passed, so fileId is null.
        /// </summary>
        public async Task<Guid> CreateAndUploadFile(string name, string contentType, Stream content, Guid? companyId, CancellationToken cancellationToken)
        {
            using MemoryStream data = new MemoryStream();
            if (content.CanSeek)
            {
                content.Seek(0, SeekOrigin.Begin);
            }

            await content.CopyToAsync(data);
            return await CreateAndUploadFile(name, contentType, data.ToArray(), companyId, null, cancellationToken);
        }

        /// <summary>
        /// Name, type and the full content travel together in one JSON body, so the server creates
        /// and fills the file in one request.
        /// </summary>
        public async Task<Guid> CreateAndUploadFile(string name, string contentType, byte[] content, Guid? companyId, Guid? fileId,
            CancellationToken cancellationToken)
        {
            var data = new CreateAndUploadFileDto
            {
                Name = name,
                ContentType = contentType,
                Content = content,
                CompanyId = companyId,
                FileId = fileId
            };

            return await _httpClient.Post<Guid>($"{FilesControllerUrl}/createAndUpload", data, cancellationToken);
        }

        public async Task SetFileProperty(Guid fileId, string key, string value, CancellationToken cancellationToken)
        {
            // Goes through the bulk endpoint with a one-entry dictionary.
            await SetFileProperties(fileId, new Dictionary<string, string> { { key, value } }, cancellationToken);
        }

        public async Task SetFileProperties(Guid fileId, Dictionary<string, string> properties, CancellationToken cancellationToken)
        {
            await _httpClient.Put($"{FilesControllerUrl}/{fileId}/properties", properties, cancellationToken);
        }

        public async Task<FilePropertyDto[]> GetFilesByPropertyValues(string key, string[] values,
            CancellationToken cancellationToken)
        {
            // AddParameter binds to the "/getFilesByPropertyValues" literal before the
            // concatenation with the controller name. The result is still
            // "Files/getFilesByPropertyValues?...".
            var url = $"{FilesControllerUrl}"
                 + "/getFilesByPropertyValues"
                    .AddParameter("key", key)
                    .AddParameter("values", values);

            return await _httpClient.Get<FilePropertyDto[]>(url, cancellationToken);
        }

        /// <summary>
        /// Setting Position to 0 requires a seekable stream; a non-seekable one throws
        /// NotSupportedException here. The copy time is logged to track how long buffering large
        /// streams takes.
        /// </summary>
        public async Task UpdateAndUploadFile(Guid fileId, string contentType, Stream content, CancellationToken cancellationToken)
        {
            using MemoryStream data = new MemoryStream();
            content.Position = 0;

            var stopwatch = new System.Diagnostics.Stopwatch();
            stopwatch.Start();
            await content.CopyToAsync(data);
            stopwatch.Stop();
            var duration = stopwatch.ElapsedMilliseconds;
            _logger.LogInformation("Copy stream duration: {0}ms.", duration);

            await UpdateAndUploadFile(fileId, contentType, data.ToArray(), cancellationToken);
        }

        public async Task UpdateAndUploadFile(Guid fileId, string contentType, byte[] content, CancellationToken cancellationToken)
        {
            var data = new UpdateAndUploadFileDto
            {
                ContentType = contentType,
                Content = content
            };

            await _httpClient.Put($"{FilesControllerUrl}/{fileId}/updateAndUpload", data, cancellationToken);
        }

        public async Task<byte[]> DownloadFile(Guid fileId, bool asInternalService, CancellationToken cancellationToken)
        {
            var resHttpContent = await DownloadFileImplementation( fileId, asInternalService, cancellationToken);
            return await resHttpContent.ReadAsByteArrayAsync();
        }

        /// <summary>
        /// Always requests the download as an internal service, unlike DownloadFile, which lets the
        /// caller choose.
        /// </summary>
        public async Task<string> DownloadFileAsString(Guid fileId,
            CancellationToken cancellationToken)
        {
            var resHttpContent =
                await DownloadFileImplementation(fileId, true, cancellationToken);
            return await resHttpContent.ReadAsStringAsync();
        }
        /// <summary>
        /// The returned stream reads from the response content, which is not disposed here; the
        /// caller owns it.
        /// </summary>
        public async Task<Stream> DownloadFileAsStream(Guid fileId,
            CancellationToken cancellationToken)
        {
            var resHttpContent =
                await DownloadFileImplementation(fileId, true, cancellationToken);
            return await resHttpContent.ReadAsStreamAsync();        
        }
        
        /// <summary>
        /// Returns the content of a response that has already passed
        /// EnsureSuccessStatusCodeReadContent. The three public download methods differ only in how
        /// they read it.
        /// </summary>
        private async Task<HttpContent> DownloadFileImplementation(Guid fileId, bool asInternalService, CancellationToken cancellationToken)
        {
            string url = $"{FilesControllerUrl}/{fileId}/download";
            url = url.AddParameter("asInternalService", asInternalService);
            var response = await _httpClient.GetAsync(url, cancellationToken);
            await response.EnsureSuccessStatusCodeReadContent();
            return response.Content;
        }
        
        /// <summary>
        /// urlPart goes to _filesClient, which has no base address, so it must be an absolute URL.
        /// </summary>
        public async Task<byte[]> DownloadFileNoHeader(string urlPart)
        {
            var response = await _filesClient.GetAsync(urlPart);
            await response.EnsureSuccessStatusCodeReadContent();
            return await response.Content.ReadAsByteArrayAsync();
        }
        public async Task UpdateFileModules(string module, IEnumerable<Guid> fileIds, CancellationToken cancellationToken)
        {
            var data = new UpdateFileModulesDto
            {
                Module = module,
                FileIds = fileIds.ToArray()
            };

            await _httpClient.Put($"{FilesControllerUrl}/modules", data, cancellationToken);
        }

        public async Task<FileNameDto[]> Search(string name, CancellationToken cancellationToken)
        {
            string uri = "files/search".AddParameter("name", name);

            return await _httpClient.Get<FileNameDto[]>(uri, cancellationToken);
        }

        public async Task SendUsedStorageSizeChanged(CancellationToken cancellationToken)
        {
            await _httpClient.Post($"{FilesControllerUrl}/SendUsedStorageSizeChanged", new object(), cancellationToken);
        }

        /// <summary>
        /// Returns early if the destination already exists. Otherwise it fetches and validates
        /// metadata, then downloads missing parts. Only when every part is on disk does it
        /// concatenate them and remove the temp folder. Parts that fail their checksum are not
        /// saved, so the result reports FileWasDownloaded = false. The temp folder remains, and a
        /// later call downloads only the parts that are still missing.
        /// </summary>
        public async Task<DownloadFileResult?> DownloadFileInParts(string destinationFilePath, Guid fileId, IProgress<byte> progress, CancellationToken cancellationToken)
        {
            if (File.Exists(destinationFilePath))
            {
                // Nothing to do. File already exists.
                return new DownloadFileResult
                {
                    FilePath = destinationFilePath
                };
            }

            // Creates the destination folder first, because DownloadFileMetadata writes the
            // metadata file into it.
            string? fileFolder = Path.GetDirectoryName(destinationFilePath);
            if (!string.IsNullOrEmpty(fileFolder) && !Directory.Exists(fileFolder))
            {
                Directory.CreateDirectory(fileFolder);
            }

            FileDto fileMetadata = await DownloadFileMetadata(destinationFilePath, fileId, cancellationToken);

            //We cannot see the file if the file cannot be saved. Also, it will cause problems with additional downloads.
            if (fileMetadata == null)
            {
                return null;
            }

            // 10% marks the metadata step; DownloadFileParts reports the remaining 90%.
            progress?.Report(10);

            var fileTmpFolder = GetFileTmpFolder(destinationFilePath);
            CheckAndCreateDirectory(fileTmpFolder);

            //Let's start downloading the parts.
            await DownloadFileParts(fileTmpFolder, fileMetadata, progress, cancellationToken);

            bool newDataDownloaded = false;
            // This query is deferred and runs at Any(), after DownloadFileParts. It therefore sees
            // the part files written during this call.
            var partsForDownload = fileMetadata.Parts
                .Where(x => !File.Exists(GetPartPath(fileTmpFolder, x.Checksum)));

            if (!partsForDownload.Any())
            {
                // Parts are appended in metadata order, each read whole into memory. Parts with
                // the same checksum share one temp file and are written once per occurrence.
                // FileMode.Append creates the file, since its absence was checked at the start.
                using (var destinationStream = new FileStream(destinationFilePath, FileMode.Append))
                {
                    foreach (var filePart in fileMetadata.Parts)
                    {
                        byte[] filePartBytes = File.ReadAllBytes(GetPartPath(fileTmpFolder, filePart.Checksum));
                        await destinationStream.WriteAsync(filePartBytes, 0, filePartBytes.Length, cancellationToken);
                    }
                }

                // Removed only after a full assembly. An incomplete set keeps its parts for
                // resuming.
                Directory.Delete(fileTmpFolder, true);
                newDataDownloaded = true;
            }

            var downloadFileResult = new DownloadFileResult()
            {
                FilePath = destinationFilePath,
                FileWasDownloaded = newDataDownloaded
            };

            return downloadFileResult;
        }

        public async Task DeleteFile(Guid fileId, CancellationToken cancellationToken)
        {
            await _httpClient.Delete($"{FilesControllerUrl}/{fileId}", new object(), cancellationToken);
        }

        public async Task HardDeleteFile(Guid fileId, CancellationToken cancellationToken)
        {
            await _httpClient.Delete($"{FilesControllerUrl}/{fileId}/hard", new object(), cancellationToken);
        }

        /// <summary>
        /// Получить статистику по папкам со статусами SyncNow и SyncProgress для синхронизации с внешним провайдером
        /// </summary>
        public Task<ExtStorageFolderStatisticsDto[]> GetFolderSyncStatistics(DateTime from, DateTime to, CancellationToken cancellationToken)
        {
            string uri = $"{FoldersControllerUrl}/ext-storage/stat".AddParameter("from", from).AddParameter("to", to);
            return _httpClient.Get<ExtStorageFolderStatisticsDto[]>(uri, cancellationToken);
        }

        /// <summary>
        /// Writes the metadata file before validating it. A length mismatch deletes the metadata
        /// and returns null. Null or empty Parts also returns null but leaves the metadata file in
        /// place.
        /// </summary>
        private async Task<FileDto?> DownloadFileMetadata(string destinationFilePath, Guid fileId, CancellationToken cancellationToken)
        {
            FileDto fileDto = await _httpClient.Get<FileDto>($"{FilesControllerUrl}/{fileId}", cancellationToken);

            //saving metadata.
            var fileMetadataPath = GetFileMetadataPath(destinationFilePath);
            File.WriteAllText(fileMetadataPath, JsonSerializer.Serialize(fileDto));

            //file seems to be broken - so no need for download parts.
            if (fileDto.Parts != null && fileDto.ContentLength != fileDto.Parts.Sum(p => p.End - p.Start + 1))
            {
                File.Delete(fileMetadataPath);
                return null;
            }

            if (fileDto.Parts == null || !fileDto.Parts.Any())
            {
                return null;
            }

            return fileDto;
        }

        /// <summary>
        /// Reads the JSON saved by DownloadFileMetadata. File.ReadAllText throws if no metadata
        /// file exists for that path.
        /// </summary>
        public FileDto? GetFileDtoFromMetadata(string? destinationFilePath)
        {
            var fileMetadataPath = GetFileMetadataPath(destinationFilePath);
            var str = File.ReadAllText(fileMetadataPath);
            return JsonSerializer.Deserialize<FileDto>(str);
        }

        /// <summary>
        /// This methods downloads parts of the file. 
        /// </summary>
        private async Task DownloadFileParts(string fileTmpFolder, FileDto fileMetadata, IProgress<byte> progress, CancellationToken cancellationToken)
        {
            // Only parts with no file named after their checksum are fetched, so parts saved by
            // earlier runs are skipped.
            int downloadedPartsCount = 0;
            //Let's do a check if we want to continue downloading
            var partsForDownload = fileMetadata!.Parts
                .Where(x => !File.Exists(GetPartPath(fileTmpFolder, x.Checksum))).ToArray();

            if (partsForDownload.Any())
            {
                foreach (var filePart in partsForDownload)
                {
                    // Each part is a Range request against the absolute DownloadUrl from the
                    // metadata, using inclusive Start and End bounds.
                    using var request = new HttpRequestMessage(HttpMethod.Get, new Uri(fileMetadata.DownloadUrl));
                    request.Headers.Range = new RangeHeaderValue(filePart.Start, filePart.End);
                    var response = await _filesClient.SendAsync(request, cancellationToken);
                    response.EnsureSuccessStatusCode();

                    using var contentStream = await response.Content.ReadAsStreamAsync();

                    // Check up part one more. Calculate part hash
                    using var hasher = SHA1.Create();
                    // The stream is hashed to its end and then rewound before copying. This relies
                    // on the content stream supporting Seek.
                    var hash = hasher.ComputeHash(contentStream);
                    // BitConverter gives "AB-CD-..." form. Removing dashes and lowercasing yields
                    // plain hex comparable to the stored checksum, which is also used as the
                    // part's file name.
                    string checksum = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();

                    // If part hash is correct, write the part to folder for temporary file parts.
                    if (checksum.Equals(filePart.Checksum, StringComparison.InvariantCultureIgnoreCase))
                    {
                        using var fileStream = File.Create(GetPartPath(fileTmpFolder, filePart.Checksum));
                        contentStream.Seek(0, SeekOrigin.Begin);
                        await contentStream.CopyToAsync(fileStream);
                    }

                    // The counter increases even when the checksum does not match, so progress can
                    // reach 100 while parts are still missing.
                    downloadedPartsCount++;
                    // Download progress calculated separately  
                    progress?.Report((byte)(90 * downloadedPartsCount / partsForDownload.Length + 10));
                }
            }
        }

        /// <summary>
        /// For example, "/data/report.pdf" gives the temp folder "/data/report", next to the
        /// destination file.
        /// </summary>
        private static string GetFileTmpFolder(string destinationFilePath)
        {
            var fileDir = Path.GetDirectoryName(destinationFilePath);
            var fileName = Path.GetFileNameWithoutExtension(destinationFilePath);
            return Path.Combine(fileDir ?? string.Empty, fileName ?? "TmpFileFolder");
        }

        private static string GetFileMetadataPath(string? destinationFilePath)
        {
            // Path.ChangeExtension adds the dot, so "report.pdf" becomes "report.meta.json".
            return Path.ChangeExtension(destinationFilePath, "meta.json");
        }

        /// <param name="tmpFileFolder">"Folder for temporary file parts"</param>
        /// <param name="checksum">Part's Hash</param>
        private static string GetPartPath(string tmpFileFolder, string checksum)
        {
            // Part files are named by checksum alone. Identical parts of one file therefore map to
            // the same path and are stored once.
            return Path.Combine(tmpFileFolder, checksum);
        }

        private static void CheckAndCreateDirectory(string directory)
        {
            if (!Directory.Exists(directory))
            {
                Directory.CreateDirectory(directory);
            }
        }
    }
}
