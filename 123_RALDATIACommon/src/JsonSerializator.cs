using System.Text.Json;

namespace RALDATIA.Common;

/// <summary>
/// System.Text.Json settings for data the platform writes: camelCase names, read case-insensitively,
/// numbers also from strings.
/// </summary>
public static class JsonSerializator
{
	public static JsonSerializerOptions JsonSettings { get; } = new JsonSerializerOptions(JsonSerializerDefaults.Web);
}
