using System.Security.Cryptography;
using GalraNo.FileStorage.Abstractions.Clients;
using GalraNo.FileStorage.Abstractions.Models;
using GalraNo.FileStorage.Client.Extensions;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace GalraNo.Clients.Tests;

/// <summary>035 FilesClient against the file-storage area of GalraNoServer.</summary>
public sealed class FileStorageClientTests : IClassFixture<GalraNoServerFixture>
{
    private readonly GalraNoServerFixture _server;

    public FileStorageClientTests(GalraNoServerFixture server)
    {
        _server = server;
    }

    [Fact]
    public async Task ChunkedUploadThenRangedResumableDownload()
    {
        using var provider = _server.Services((s, c) => s.AddFileStorageClientExternal(c));
        var client = provider.GetRequiredService<IFilesClient>();
        var ct = CancellationToken.None;
        var content = RandomNumberGenerator.GetBytes(5000);

        var fileId = await client.CreateFile(new CreateFileDto { Name = "device-logs.zip", ContentType = "application/zip", ContentLength = content.Length }, ct);
        for (int from = 0; from < content.Length; from += 1000)
        {
            await client.UploadFile(fileId, "application/zip", content.Length, content[from..(from + 1000)], from, from + 999, ct);
        }

        var file = await client.GetFile(fileId, ct);
        Assert.Equal(content.Length, file.ContentLength);
        Assert.Equal(5, file.Parts.Count());
        Assert.Equal("device-logs.zip", (await client.GetFilesNames(new[] { fileId }, ct)).Single().Name);

        // An interrupted earlier download left part 1 in the temporary folder: it is kept, the rest is
        // fetched by Range and checked against each part's SHA1.
        var folder = Directory.CreateTempSubdirectory().FullName;
        var destination = Path.Combine(folder, "device-logs.zip");
        var firstPart = file.Parts.First();
        Directory.CreateDirectory(Path.Combine(folder, "device-logs"));
        File.WriteAllBytes(Path.Combine(folder, "device-logs", firstPart.Checksum), content[..1000]);
        var progress = new List<byte>();

        var result = await client.DownloadFileInParts(destination, fileId, new SyncProgress(progress), ct);

        Assert.True(result.FileWasDownloaded);
        Assert.Equal(content, File.ReadAllBytes(destination));
        Assert.False(Directory.Exists(Path.Combine(folder, "device-logs")));
        Assert.Equal(100, progress.Last());
        Assert.Equal(fileId, client.GetFileDtoFromMetadata(destination).Id);
        Directory.Delete(folder, true);
    }

    [Fact]
    public async Task IncompleteUploadIsNotDownloaded()
    {
        using var provider = _server.Services((s, c) => s.AddFileStorageClientExternal(c));
        var client = provider.GetRequiredService<IFilesClient>();
        var ct = CancellationToken.None;
        var fileId = await client.CreateFile(new CreateFileDto { Name = "half.bin", ContentType = "application/octet-stream", ContentLength = 2000 }, ct);
        await client.UploadFile(fileId, "application/octet-stream", 2000, new byte[1000], 0, 999, ct);
        var destination = Path.Combine(Directory.CreateTempSubdirectory().FullName, "half.bin");

        // The parts cover 1000 of 2000 bytes: the record counts as broken, nothing is written.
        Assert.Null(await client.DownloadFileInParts(destination, fileId, null, ct));
        Assert.False(File.Exists(destination));
        Assert.False(File.Exists(Path.ChangeExtension(destination, "meta.json")));
        Directory.Delete(Path.GetDirectoryName(destination)!, true);
    }

    private sealed class SyncProgress(List<byte> values) : IProgress<byte>
    {
        public void Report(byte value) => values.Add(value);
    }
}
