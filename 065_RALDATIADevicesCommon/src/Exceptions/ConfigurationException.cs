namespace RALDATIA.Devices.Common.Exceptions;

/// <summary>
///     Exception for configuration errors
/// </summary>
internal class ConfigurationException : Exception
{
    /// <inheritdoc />
    public ConfigurationException(string message, Exception inner) : base(message, inner)
    {
    }
}
