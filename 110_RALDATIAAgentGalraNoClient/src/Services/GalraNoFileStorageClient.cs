/*
 * Reads file and folder metadata from the file-storage service and downloads file bytes. Metadata
 * calls are Flurl requests on the base class's GalraNoClient, with id arrays joined into query
 * values by JoinIds. GetFileDtos and GetFolders hand their ids to GetDataInPartsHelper, whose
 * lambda sends one request per batch of ids, and each method returns a single array.
 * DownloadNextFile bypasses Flurl and sends a raw HttpRequestMessage on the client's HttpClient.
 */
using RALDATIA.Agent.GalraNoClient.Interfaces;
using System.Net.Http;
using Flurl.Http;
using RALDATIA.Agent.Shared.Interfaces;
using GalraNo.Common.Client.Extensions;
using GalraNo.Common.Models.Helpers;
using GalraNo.FileStorage.Abstractions.Models;

namespace RALDATIA.Agent.GalraNoClient.Services;

/// <summary>
/// Client for the file-storage service. The base class builds the GalraNoClient against the
/// file-storage URL.
/// </summary>
public class GalraNoFileStorageClient : GalraNoBaseClient, IFileStorageClient
{
    private const string ControllerPath = "files";
    private const string FoldersControllerPath = "folders";

    public GalraNoFileStorageClient(GalraNoUrlHelper galraNoUrlHelper, ICommunicationDataProvider communicationDataProvider, IFailedRequestsService failedRequestsService) : base(
        galraNoUrlHelper.GetFileStorageUrl(), communicationDataProvider, failedRequestsService)
    {
    }

    public async Task<FileDto[]> GetFileDtos(Guid[] ids, CancellationToken cancellationToken)
    {
        return await GetDataInPartsHelper.GetDataInParts(ids, async batchIds => await GalraNoClient.Request(ControllerPath).SetQueryParam("fileIds", batchIds.JoinIds()).GetJsonAsync<FileDto[]>(cancellationToken: cancellationToken));
    }

    public async Task<byte[]> DownloadNextFile(string url, CancellationToken cancellationToken)
    {
        using HttpRequestMessage request = new(HttpMethod.Get, new Uri(url));
        // The url is used as an absolute Uri exactly as given, so the request is not tied to the
        // file-storage base path.
        HttpResponseMessage response = await GalraNoClient.HttpClient.SendAsync(request, cancellationToken);
        // Throws HttpRequestException on any non-success status before the body is read.
        response.EnsureSuccessStatusCode();

        // The whole body is buffered into memory as one byte array.
        return await response.Content.ReadAsByteArrayAsync(cancellationToken);
    }

    public async Task<Guid[]> GetFoldersFilesIds(Guid[] ids, string[] fileTypes, CancellationToken cancellationToken)
    {
        // Not batched: all folder ids and file types go into one query string.
        return await GalraNoClient.Request(FoldersControllerPath, "content/files/ids").SetQueryParam("foldersIds", ids.JoinIds()).SetQueryParam("fileTypes", fileTypes.JoinValues()).GetJsonAsync<Guid[]>(cancellationToken: cancellationToken);
    }
    
    public async Task<FolderDto[]> GetFolders(Guid[] ids, CancellationToken cancellationToken)
    {
        // includeDeleted is always true, so deleted folders are returned too.
        return await GetDataInPartsHelper.GetDataInParts(ids, async batchIds => await GalraNoClient.Request(FoldersControllerPath).SetQueryParam("ids", batchIds.JoinIds()).SetQueryParam("includeDeleted", true).GetJsonAsync<FolderDto[]>(cancellationToken: cancellationToken));
    }
}
