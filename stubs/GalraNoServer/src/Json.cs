// Stand-in for the GalraNo cloud platform (not the real service): JSON and query helpers shared by the areas.
using System.Text.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Http;

namespace GalraNoServer;

internal static class Json
{
    /// <summary>Reads the request body as JSON; an empty body gives null.</summary>
    public static async Task<JsonNode> Read(HttpRequest request)
    {
        using var reader = new StreamReader(request.Body);
        var text = await reader.ReadToEndAsync();
        return string.IsNullOrWhiteSpace(text) ? null : JsonNode.Parse(text);
    }

    public static async Task<JsonObject> ReadObject(HttpRequest request)
    {
        return await Read(request) as JsonObject ?? new JsonObject();
    }

    /// <summary>Property by name, ignoring case (bodies come camelCase, PascalCase or mixed).</summary>
    public static JsonNode Get(JsonObject item, string name)
    {
        if (item == null)
        {
            return null;
        }

        foreach (var (key, value) in item)
        {
            if (string.Equals(key, name, StringComparison.OrdinalIgnoreCase))
            {
                return value;
            }
        }

        return null;
    }

    public static Guid? GetGuid(JsonObject item, string name)
    {
        var node = Get(item, name);
        return node is JsonValue value && value.TryGetValue(out string text) && Guid.TryParse(text, out var id) && id != Guid.Empty
            ? id
            : null;
    }

    public static string GetString(JsonObject item, string name)
    {
        var node = Get(item, name);
        return node is JsonValue value ? (value.TryGetValue(out string text) ? text : value.ToJsonString()) : node?.ToJsonString();
    }

    /// <summary>Current UTC time as an ISO 8601 string, so stored dates sort as text.</summary>
    public static string Now()
    {
        return DateTime.UtcNow.ToString("O");
    }

    public static string CamelCase(string name)
    {
        return string.IsNullOrEmpty(name) ? name : char.ToLowerInvariant(name[0]) + name.Substring(1);
    }

    /// <summary>Guids of a repeated query parameter (ids=a&amp;ids=b) or a comma-separated one.</summary>
    public static Guid[] QueryGuids(HttpRequest request, string name)
    {
        return request.Query[name]
            .SelectMany(v => (v ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries))
            .Select(v => Guid.TryParse(v, out var id) ? id : Guid.Empty)
            .Where(id => id != Guid.Empty)
            .ToArray();
    }

    /// <summary>
    /// A page as the platform's QueryList: { items, total }. endIndex is inclusive (0..99 is the first hundred,
    /// as 058 GetDataInPagesHelper asks); sort is "Field" or "Field.desc".
    /// </summary>
    public static IResult Page(IEnumerable<JsonObject> items, HttpRequest request)
    {
        var list = items.ToList();
        string sort = request.Query["sort"];
        if (!string.IsNullOrEmpty(sort))
        {
            var parts = sort.Split('.');
            Func<JsonObject, string> key = x => GetString(x, parts[0]) ?? string.Empty;
            list = parts.Length > 1 && parts[1].Equals("desc", StringComparison.OrdinalIgnoreCase)
                ? list.OrderByDescending(key, StringComparer.Ordinal).ToList()
                : list.OrderBy(key, StringComparer.Ordinal).ToList();
        }

        int start = int.TryParse(request.Query["startIndex"], out var s) ? s : 0;
        int end = int.TryParse(request.Query["endIndex"], out var e) ? e : int.MaxValue - 1;
        var page = list.Skip(start).Take(Math.Max(0, end - start + 1)).Select(x => x.DeepClone());
        return Results.Json(new JsonObject
        {
            ["items"] = new JsonArray(page.ToArray()),
            ["total"] = list.Count,
        });
    }

    public static IResult Item(JsonObject item)
    {
        if (item == null)
        {
            return Results.NotFound();
        }

        lock (item)
        {
            return Results.Json(item.DeepClone());
        }
    }

    public static JsonSerializerOptions Options { get; } = new(JsonSerializerDefaults.Web);
}
