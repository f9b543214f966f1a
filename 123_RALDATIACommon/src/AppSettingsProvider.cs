using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text.Json;
using System.Text.Json.Nodes;
using NLog;

namespace RALDATIA.Common;

/// <summary>
/// Settings kept in appsettings.json beside the program, one flat JSON object of keys such as
/// "GalraNoClient.BaseUrl". The agent and the watchdog read the same file. Values may be JSON
/// values or strings; strings are converted to the asked type (enums by name, Guid, TimeSpan...).
/// </summary>
public class AppSettingsProvider : IAppSettingsProvider
{
	public const string FileName = "appsettings.json";

	private readonly Logger _logger = LogManager.GetCurrentClassLogger();
	private readonly object _sync = new object();
	private readonly string _filePath;
	private JsonObject _values;

	public AppSettingsProvider()
		: this(Path.Combine(AppContext.BaseDirectory, FileName))
	{
	}

	public AppSettingsProvider(string filePath)
	{
		_filePath = filePath;
	}

	public T GetValueOrDefault<T>(string key, T defaultValue = default)
	{
		return TryGetValue(key, out T value) ? value : defaultValue;
	}

	public T GetValue<T>(string key)
	{
		if (!TryGetValue(key, out T value))
			throw new KeyNotFoundException($"Setting '{key}' is not set");
		return value;
	}

	public bool TryGetValue<T>(string key, out T value)
	{
		value = default;
		JsonNode node;
		lock (_sync)
		{
			if (!Values.TryGetPropertyValue(key, out node) || node == null)
				return false;
		}

		try
		{
			value = Convert<T>(node);
			return true;
		}
		catch (Exception e)
		{
			_logger.Warn($"Setting '{key}' can't be read as {typeof(T).Name}. Message: {e.Message}");
			return false;
		}
	}

	public void SetValue<T>(string key, T value)
	{
		lock (_sync)
		{
			Values[key] = JsonSerializer.SerializeToNode(value);
			File.WriteAllText(_filePath, Values.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
		}
	}

	private JsonObject Values
	{
		get
		{
			if (_values == null)
			{
				var text = File.Exists(_filePath) ? File.ReadAllText(_filePath) : null;
				_values = string.IsNullOrWhiteSpace(text)
					? null
					: JsonNode.Parse(text, documentOptions: new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true })?.AsObject();
				_values ??= new JsonObject();
			}

			return _values;
		}
	}

	private static T Convert<T>(JsonNode node)
	{
		var type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
		if (node is JsonValue jsonValue && jsonValue.TryGetValue(out string text) && type != typeof(string))
		{
			return (T)TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
		}

		if (type == typeof(string) && node is JsonValue)
		{
			return (T)(object)(node.GetValueKind() == JsonValueKind.String ? node.GetValue<string>() : node.ToJsonString());
		}

		return node.Deserialize<T>();
	}
}
