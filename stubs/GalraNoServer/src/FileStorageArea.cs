// Stand-in for the GalraNo cloud platform (not the real service): the file-storage service
// (Files and Folders controllers called by GalraNo.FileStorage.Client.FilesClient).
// Files are records plus a byte buffer; each upload request with Content-Range adds one part
// { start, end, checksum = lowercase SHA1 hex of the chunk }. DownloadUrl points at files/{id}/content,
// which serves byte ranges (Range header, 206) for the resumable download.
using System.Security.Cryptography;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Net.Http.Headers;

namespace GalraNoServer;

internal static class FileStorageArea
{
    public const string Prefix = "file-storage";
    private const string Files = "files";
    private const string Folders = "folders";

    /// <summary>Root folder of the (single) company every caller belongs to here.</summary>
    private static readonly Guid RootFolderId = new("6a1d0c1e-0000-4000-8000-000000000001");

    public static void Map(RouteGroupBuilder g)
    {
        g.MapPost("Files", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            var id = CreateRecord(store, body, Json.GetGuid(body, "fileId"));
            var length = long.TryParse(Json.GetString(body, "contentLength"), out var l) ? l : 0;
            store.FileContents[id] = new byte[length];
            return Results.Json(id);
        });

        g.MapPost("Files/createAndUpload", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            var id = CreateRecord(store, body, Json.GetGuid(body, "fileId"));
            SetWholeContent(store, id, Convert.FromBase64String(Json.GetString(body, "content") ?? string.Empty), Json.GetString(body, "contentType"));
            return Results.Json(id);
        });

        g.MapPut("Files/{id:guid}/updateAndUpload", async (Guid id, HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            if (store.Find(Prefix, Files, id) == null)
            {
                return Results.NotFound();
            }

            SetWholeContent(store, id, Convert.FromBase64String(Json.GetString(body, "content") ?? string.Empty), Json.GetString(body, "contentType"));
            return Results.Ok();
        });

        // PUT files/{id}/upload : the body is the chunk; Content-Range: bytes from-to/total (inclusive).
        // Without Content-Range the body is the whole content.
        g.MapPut("Files/{id:guid}/upload", async (Guid id, HttpRequest request, MemoryStore store) =>
        {
            var file = store.Find(Prefix, Files, id);
            if (file == null)
            {
                return Results.NotFound();
            }

            using var data = new MemoryStream();
            await request.Body.CopyToAsync(data);
            var chunk = data.ToArray();
            var range = request.Headers.ContentRange.Count > 0 && ContentRangeHeaderValue.TryParse(request.Headers.ContentRange.ToString(), out var r) ? r : null;
            if (range?.From == null || range.To == null)
            {
                SetWholeContent(store, id, chunk, request.ContentType);
                return Results.Ok();
            }

            long from = range.From.Value, to = range.To.Value;
            if (to - from + 1 != chunk.Length || (range.Length.HasValue && to >= range.Length.Value))
            {
                return Results.BadRequest("Content-Range does not match the body.");
            }

            lock (file)
            {
                var total = range.Length ?? Math.Max(to + 1, store.FileContents.GetValueOrDefault(id)?.LongLength ?? 0);
                var content = store.FileContents.GetValueOrDefault(id) ?? Array.Empty<byte>();
                if (content.LongLength != total)
                {
                    Array.Resize(ref content, (int)total);
                }

                Array.Copy(chunk, 0, content, from, chunk.Length);
                store.FileContents[id] = content;
                var parts = (file["parts"] as JsonArray)?.OfType<JsonObject>()
                    .Where(p => (long)p["start"]! != from)
                    .Select(p => p.DeepClone())
                    .ToList() ?? new List<JsonNode>();
                parts.Add(new JsonObject { ["start"] = from, ["end"] = to, ["checksum"] = Sha1(chunk) });
                file["parts"] = new JsonArray(parts.OrderBy(p => (long)p["start"]!).ToArray());
                file["contentLength"] = total;
                file["partLength"] = Math.Max((long?)file["partLength"] ?? 0, chunk.LongLength);
                file["contentType"] = request.ContentType ?? (string)file["contentType"];
                file["modifiedDate"] = Json.Now();
            }

            return Results.Ok();
        });

        g.MapGet("Files/{id:guid}", (Guid id, HttpRequest request, MemoryStore store) => FileDto(store, id, request));

        // GET files?fileIds= : the file DTOs asked for, with their URLs (agent 110 GalraNoFileStorageClient.GetFileDtos);
        // without fileIds the plain QueryList page.
        g.MapGet("Files", (HttpRequest request, MemoryStore store) => request.Query.ContainsKey("fileIds")
            ? Results.Json(FindFiles(store, Json.QueryGuids(request, "fileIds")).Select(f => Dto(f, request)).ToArray())
            : Json.Page(RestCollections.Filter(store.Collection(Prefix, Files).Values, request), request));

        // The part DownloadUrl: ranged reads (Range: bytes=a-b gives 206 with those bytes).
        g.MapGet("Files/{id:guid}/content", (Guid id, MemoryStore store) => Content(store, id, true));
        g.MapGet("Files/{id:guid}/download", (Guid id, MemoryStore store) => Content(store, id, false));

        g.MapPut("Files", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            var id = Json.GetGuid(body, "fileId");
            if (id == null || store.Find(Prefix, Files, id.Value) == null)
            {
                return Results.NotFound();
            }

            body.Remove("fileId");
            store.Upsert(Prefix, Files, id.Value, body);
            return Results.Ok();
        });

        g.MapPost("Files/{id:guid}/copy", async (Guid id, HttpRequest request, MemoryStore store) =>
        {
            var source = store.Find(Prefix, Files, id);
            if (source == null)
            {
                return Results.NotFound();
            }

            var body = await Json.ReadObject(request);
            JsonObject copy;
            lock (source)
            {
                copy = (JsonObject)source.DeepClone();
            }

            copy["id"] = (Json.GetGuid(body, "fileCopyId") ?? Guid.NewGuid()).ToString();
            copy.Remove("createdDate");
            if (Json.GetGuid(body, "folderId") is { } folderId)
            {
                copy["folderId"] = folderId.ToString();
            }

            var copyId = store.Add(Prefix, Files, copy);
            store.FileContents[copyId] = (byte[])store.FileContents.GetValueOrDefault(id, Array.Empty<byte>()).Clone();
            return Results.Json(copyId);
        });

        g.MapPut("Files/copy-content", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            var source = Json.GetGuid(body, "sourceFileId");
            var destination = Json.GetGuid(body, "destinationFileId");
            if (source == null || destination == null || !store.FileContents.TryGetValue(source.Value, out var content)
                || store.Find(Prefix, Files, destination.Value) == null)
            {
                return Results.NotFound();
            }

            SetWholeContent(store, destination.Value, (byte[])content.Clone(), Json.GetString(store.Find(Prefix, Files, source.Value), "contentType"));
            return Results.Ok();
        });

        g.MapPut("Files/{id:guid}/changeFolder", async (Guid id, HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            store.Upsert(Prefix, Files, id, new JsonObject { ["folderId"] = (Json.GetGuid(body, "folderId") ?? RootFolderId).ToString() });
            return Results.Ok();
        });

        g.MapGet("Files/names", (HttpRequest request, MemoryStore store) => Results.Json(
            FindFiles(store, Json.QueryGuids(request, "fileIds"))
                .Select(f => new JsonObject { ["id"] = Json.GetString(f, "id"), ["name"] = Json.GetString(f, "name") }).ToArray()));

        g.MapGet("Files/urls", (HttpRequest request, MemoryStore store) =>
        {
            string urlType = request.Query["urlType"];
            var suffix = string.Equals(urlType, "Preview", StringComparison.OrdinalIgnoreCase) || urlType == "1" ? "preview"
                : string.Equals(urlType, "Thumbnail", StringComparison.OrdinalIgnoreCase) || urlType == "2" ? "thumbnail"
                : "content";
            return Results.Json(FindFiles(store, Json.QueryGuids(request, "fileIds"))
                .Select(f => new JsonObject { ["id"] = Json.GetString(f, "id"), ["url"] = FileUrl(request, Json.GetString(f, "id"), suffix) }).ToArray());
        });
        g.MapGet("Files/{id:guid}/preview", (Guid id, MemoryStore store) => Content(store, id, true));
        g.MapGet("Files/{id:guid}/thumbnail", (Guid id, MemoryStore store) => Content(store, id, true));

        g.MapGet("Files/{id:guid}/property/{key}", (Guid id, string key, MemoryStore store) =>
        {
            var file = store.Find(Prefix, Files, id);
            return file == null ? Results.NotFound() : Results.Text(Property(file, key) ?? string.Empty);
        });

        g.MapPut("Files/{id:guid}/properties", async (Guid id, HttpRequest request, MemoryStore store) =>
        {
            var file = store.Find(Prefix, Files, id);
            if (file == null)
            {
                return Results.NotFound();
            }

            var body = await Json.ReadObject(request);
            lock (file)
            {
                var properties = file["properties"] as JsonObject ?? new JsonObject();
                foreach (var (key, value) in body)
                {
                    properties[key] = value?.DeepClone();
                }

                file["properties"] = properties;
            }

            return Results.Ok();
        });

        g.MapGet("Files/properties", (HttpRequest request, MemoryStore store) =>
        {
            string key = request.Query["key"];
            return Results.Json(FindFiles(store, Json.QueryGuids(request, "fileIds"))
                .Select(f => new JsonObject { ["fileId"] = Json.GetString(f, "id"), ["value"] = Property(f, key) }).ToArray());
        });

        g.MapGet("Files/getFilesByPropertyValues", (HttpRequest request, MemoryStore store) =>
        {
            string key = request.Query["key"];
            var values = request.Query["values"].ToArray();
            return Results.Json(store.Collection(Prefix, Files).Values
                .Where(f => values.Contains(Property(f, key)))
                .Select(f => new JsonObject { ["fileId"] = Json.GetString(f, "id"), ["value"] = Property(f, key) }).ToArray());
        });

        g.MapGet("files/search", (HttpRequest request, MemoryStore store) =>
        {
            string name = request.Query["name"];
            return Results.Json(store.Collection(Prefix, Files).Values
                .Where(f => (Json.GetString(f, "name") ?? string.Empty).Contains(name ?? string.Empty, StringComparison.OrdinalIgnoreCase))
                .Select(f => new JsonObject { ["id"] = Json.GetString(f, "id"), ["name"] = Json.GetString(f, "name") }).ToArray());
        });

        g.MapPut("Files/modules", async (HttpRequest request, MemoryStore store) =>
        {
            var body = await Json.ReadObject(request);
            foreach (var id in Json.Get(body, "fileIds") as JsonArray ?? new JsonArray())
            {
                if (Guid.TryParse((string)id, out var fileId) && store.Find(Prefix, Files, fileId) != null)
                {
                    store.Upsert(Prefix, Files, fileId, new JsonObject { ["module"] = Json.GetString(body, "module") });
                }
            }

            return Results.Ok();
        });

        g.MapPost("Files/SendUsedStorageSizeChanged", () => Results.Ok());

        g.MapDelete("Files/{id:guid}", (Guid id, MemoryStore store) => Delete(store, id));
        g.MapDelete("Files/{id:guid}/hard", (Guid id, MemoryStore store) => Delete(store, id));

        g.MapGet("Folders/company", (MemoryStore store) => Results.Json(new JsonObject
        {
            ["id"] = RootFolderId.ToString(),
            ["name"] = "Company",
            ["children"] = new JsonArray(store.Collection(Prefix, Folders).Values.Select(f => f.DeepClone()).ToArray()),
        }));

        g.MapGet("Folders/content/files/ids", (HttpRequest request, MemoryStore store) =>
        {
            var folders = Json.QueryGuids(request, "foldersIds");
            return Results.Json(store.Collection(Prefix, Files).Values
                .Where(f => folders.Contains(Json.GetGuid(f, "folderId") ?? RootFolderId))
                .Select(f => Json.GetGuid(f, "id")).ToArray());
        });

        g.MapGet("Folders/ext-storage/stat", () => Results.Json(Array.Empty<object>()));

        RestCollections.Map(g, Prefix);
    }

    private static Guid CreateRecord(MemoryStore store, JsonObject body, Guid? fileId)
    {
        var record = new JsonObject
        {
            ["id"] = (fileId ?? Guid.NewGuid()).ToString(),
            ["name"] = Json.GetString(body, "name"),
            ["contentType"] = Json.GetString(body, "contentType"),
            ["contentLength"] = long.TryParse(Json.GetString(body, "contentLength"), out var l) ? l : 0,
            ["folderId"] = (Json.GetGuid(body, "folderId") ?? RootFolderId).ToString(),
            ["companyId"] = Json.GetGuid(body, "companyId")?.ToString(),
            ["parts"] = new JsonArray(),
            ["properties"] = new JsonObject(),
        };
        return store.Add(Prefix, Files, record);
    }

    private static void SetWholeContent(MemoryStore store, Guid id, byte[] content, string contentType)
    {
        var file = store.Find(Prefix, Files, id);
        lock (file)
        {
            store.FileContents[id] = content;
            file["contentLength"] = content.LongLength;
            file["partLength"] = content.LongLength;
            file["parts"] = content.Length == 0
                ? new JsonArray()
                : new JsonArray(new JsonObject { ["start"] = 0, ["end"] = content.LongLength - 1, ["checksum"] = Sha1(content) });
            if (!string.IsNullOrEmpty(contentType))
            {
                file["contentType"] = contentType;
            }

            file["modifiedDate"] = Json.Now();
        }
    }

    private static IResult FileDto(MemoryStore store, Guid id, HttpRequest request)
    {
        var file = store.Find(Prefix, Files, id);
        return file == null ? Results.NotFound() : Results.Json(Dto(file, request));
    }

    /// <summary>The file record with its download, preview and thumbnail URLs.</summary>
    private static JsonObject Dto(JsonObject file, HttpRequest request)
    {
        lock (file)
        {
            var dto = (JsonObject)file.DeepClone();
            var id = Json.GetString(file, "id");
            dto["downloadUrl"] = FileUrl(request, id, "content");
            dto["previewUrl"] = FileUrl(request, id, "preview");
            dto["thumbnailUrl"] = FileUrl(request, id, "thumbnail");
            return dto;
        }
    }

    private static string FileUrl(HttpRequest request, string id, string suffix)
    {
        return $"{request.Scheme}://{request.Host}/{Prefix}/files/{id}/{suffix}";
    }

    private static IResult Content(MemoryStore store, Guid id, bool enableRangeProcessing)
    {
        var file = store.Find(Prefix, Files, id);
        if (file == null || !store.FileContents.TryGetValue(id, out var content))
        {
            return Results.NotFound();
        }

        return Results.Bytes(content, Json.GetString(file, "contentType") ?? "application/octet-stream",
            enableRangeProcessing: enableRangeProcessing);
    }

    private static IEnumerable<JsonObject> FindFiles(MemoryStore store, Guid[] ids)
    {
        return ids.Select(id => store.Find(Prefix, Files, id)).Where(f => f != null);
    }

    private static string Property(JsonObject file, string key)
    {
        return Json.GetString(file["properties"] as JsonObject, key);
    }

    private static IResult Delete(MemoryStore store, Guid id)
    {
        store.FileContents.TryRemove(id, out _);
        return store.Collection(Prefix, Files).TryRemove(id, out _) ? Results.Ok() : Results.NotFound();
    }

    private static string Sha1(byte[] data)
    {
        return Convert.ToHexString(SHA1.HashData(data)).ToLowerInvariant();
    }
}
