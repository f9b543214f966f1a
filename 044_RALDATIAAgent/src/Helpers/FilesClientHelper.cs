using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using GalraNo.FileStorage.Abstractions.Clients;
using GalraNo.FileStorage.Abstractions.Models;


namespace RALDATIA.Agent.Helpers;

public static class FilesClientHelper
{
    public static async Task UploadFileInParts(
        this IFilesClient filesClient,
        System.Guid fileId,
        System.IO.Stream fileStream,
        CancellationToken cancellationToken)
    {
        var file = await filesClient.GetFile(fileId, cancellationToken);

        var from = 0;
        var partLength = (int)file.PartLength;
        var buffer = new byte[partLength];

        var parts = file.Parts.ToList();

        int readBytes;
        do
        {
            readBytes = await fileStream.ReadAsync(buffer, 0, partLength, cancellationToken);
            if (readBytes > 0)
            {
                var bufferLength = System.Math.Min(readBytes, partLength);
                var to = from + bufferLength - 1;

                if (!parts.Any(x => x.Start == from && x.End == to))
                    await filesClient.UploadFile(fileId, file.ContentType, file.ContentLength, buffer.Take(bufferLength).ToArray(), from, to, cancellationToken);

                parts.Add(new FilePartDto{ Start = from, End = to });

                from += bufferLength;
            }
        } while (readBytes > 0);
    }
}
