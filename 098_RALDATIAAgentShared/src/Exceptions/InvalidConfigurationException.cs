namespace RALDATIA.Agent.Shared.Exceptions;

/// <summary>
/// Exception for invalid configuration settings, for example config file has invalid values.
/// </summary>
public class InvalidConfigurationException : Exception
{
    /// <summary>
    ///  Constructor with a message only.
    /// </summary>
    public InvalidConfigurationException(string message) : base(message)
    {
    }

    /// <summary>
    /// Throws only when the predicate is true.
    /// </summary>
    public static void ThrowIfTrue(bool predicateValue, string message)
    {
        if (predicateValue)
        {
            throw new InvalidConfigurationException(message);
        }
    }
}
