/*
 * Convenience overloads on IFilesClient that fill in default arguments and decode downloads.
 * DownloadFile passes true for asInternalService, and DownloadFileAsUtfString decodes that byte
 * array as UTF-8. The CreateAndUploadFile overloads pass null for whichever company id and file id
 * they leave out.
 */
using System;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace GalraNo.FileStorage.Abstractions.Clients;

public static class FilesClientExtensions
{
    public static async Task<string> DownloadFileAsUtfString(this IFilesClient client, Guid fileId, CancellationToken cancellationToken)
    {
        byte[] buffer = await DownloadFile(client, fileId, cancellationToken);

        // Decodes the whole buffer. A leading UTF-8 byte order mark, if present, is not stripped
        // and stays in the string.
        return Encoding.UTF8.GetString(buffer, 0, buffer.Length);
    }

    public static async Task<byte[]> DownloadFile(this IFilesClient client, Guid fileId, CancellationToken cancellationToken)
    {
        return await client.DownloadFile(fileId, true, cancellationToken);
    }

    public static async Task<Guid> CreateAndUploadFile(this IFilesClient client, string name, string contentType, byte[] content, CancellationToken cancellationToken)
    {
        return await client.CreateAndUploadFile(name, contentType, content, null, null, cancellationToken);
    }

    public static async Task<Guid> CreateAndUploadFile(this IFilesClient client, string name, string contentType, byte[] content, Guid? companyId, CancellationToken cancellationToken)
    {
        return await client.CreateAndUploadFile(name, contentType, content, companyId, null, cancellationToken);
    }
}
