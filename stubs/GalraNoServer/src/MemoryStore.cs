// Stand-in for the GalraNo cloud platform (not the real service): the in-memory data of one server.
using System.Collections.Concurrent;
using System.Text.Json.Nodes;

namespace GalraNoServer;

/// <summary>
/// Collections of JSON records by "area/collection" name (case-insensitive), plus file contents.
/// One instance per started server; lock a record while changing it.
/// </summary>
public sealed class MemoryStore
{
    private readonly ConcurrentDictionary<string, ConcurrentDictionary<Guid, JsonObject>> _collections =
        new(StringComparer.OrdinalIgnoreCase);

    /// <summary>File contents by file id (file-storage area).</summary>
    public ConcurrentDictionary<Guid, byte[]> FileContents { get; } = new();

    public ConcurrentDictionary<Guid, JsonObject> Collection(string area, string name)
    {
        return _collections.GetOrAdd(area + "/" + name, _ => new ConcurrentDictionary<Guid, JsonObject>());
    }

    public JsonObject Find(string area, string name, Guid id)
    {
        return Collection(area, name).TryGetValue(id, out var item) ? item : null;
    }

    /// <summary>
    /// Stores a record under its "id" property, or a new id when it has none; returns the id. Its property names are
    /// camel-cased, as <see cref="Upsert"/> does, so each name is kept in one case.
    /// </summary>
    public Guid Add(string area, string name, JsonObject item)
    {
        foreach (var key in item.Select(p => p.Key).Where(k => k != Json.CamelCase(k)).ToList())
        {
            var value = item[key];
            item.Remove(key);
            item[Json.CamelCase(key)] = value;
        }

        var id = Json.GetGuid(item, "id") ?? Guid.NewGuid();
        item["id"] = id.ToString();
        item["createdDate"] ??= Json.Now();
        item["modifiedDate"] = Json.Now();
        Collection(area, name)[id] = item;
        return id;
    }

    /// <summary>Copies the properties of <paramref name="changes"/> into the record, creating it when missing.</summary>
    public JsonObject Upsert(string area, string name, Guid id, JsonObject changes)
    {
        var item = Collection(area, name).GetOrAdd(id, key => new JsonObject { ["id"] = key.ToString(), ["createdDate"] = Json.Now() });
        lock (item)
        {
            if (changes != null)
            {
                foreach (var (key, value) in changes)
                {
                    if (!string.Equals(key, "id", StringComparison.OrdinalIgnoreCase))
                    {
                        item[Json.CamelCase(key)] = value?.DeepClone();
                    }
                }
            }

            item["modifiedDate"] = Json.Now();
        }

        return item;
    }
}
