namespace RALDATIA.Common;

/// <summary>
/// Program settings by key.
/// </summary>
public interface IAppSettingsProvider
{
	T GetValueOrDefault<T>(string key, T defaultValue = default);

	/// <summary>
	/// Throws KeyNotFoundException when the key is not set.
	/// </summary>
	T GetValue<T>(string key);

	bool TryGetValue<T>(string key, out T value);

	/// <summary>
	/// Sets the value and writes the settings file.
	/// </summary>
	void SetValue<T>(string key, T value);
}
