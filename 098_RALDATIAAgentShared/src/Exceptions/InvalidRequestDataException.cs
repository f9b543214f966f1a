/*
 * Defines the exception for bad request data, with static guards that throw it when a value is
 * null or empty or a condition fails. ThrowIfTrue delegates to ThrowIfFalse with the condition
 * negated. ThrowNotFound and the bool overload of ThrowNotFoundIfFalse both funnel into the Func
 * overload, which builds the not-found message.
 */
namespace RALDATIA.Agent.Shared.Exceptions;

/// <summary>
/// Should be used if request data is invalid. For example: not existing uuid or invalid entity type.
/// </summary>
public sealed class InvalidRequestDataException : Exception
{
    public InvalidRequestDataException(string message) : base(message)
    {
    }

    public InvalidRequestDataException(string message, Exception innerException) : base(message, innerException)
    {
    }

    public static void ThrowIfNull<T>(string paramName, T? ob, Guid id)
        where T : class
    {
        if (ob == null)
        {
            throw new InvalidRequestDataException($"Parameter {paramName}. Object '{typeof(T).Name}' with id '{id}' not found.");
        }
    }

    public static void ThrowIfNull<T>(string paramName, T? ob)
        where T : class
    {
        if (ob == null)
        {
            throw new InvalidRequestDataException($"Parameter {paramName} must be defined.");
        }
    }

    public static void ThrowIfNullOrEmpty(string paramName, Guid? ob)
    {
        // Both null and Guid.Empty count as missing and end in the generic "must be defined"
        // message through ThrowIfNull.
        if (ob == null || ob == Guid.Empty)
        {
            ThrowIfNull<object>(paramName, null);
        }
    }

    public static void ThrowIfNotNullOrEmpty(string message)
    {
        // A null or empty message means nothing to report and returns normally; any other text
        // becomes the exception message.
        if (!string.IsNullOrEmpty(message))
        {
            throw new InvalidRequestDataException(message);
        }
    }

    public static void ThrowIfTrue(bool condition, string message)
    {
        ThrowIfFalse(!condition, message);
    }

    public static void ThrowNotFound(string paramName, Type type, Guid id)
    {
        // Passing false makes the check fail unconditionally, so this always throws.
        ThrowNotFoundIfFalse(false, paramName, type, id);
    }

    public static void ThrowNotFoundIfFalse(bool condition, string paramName, Type type, Guid id)
    {
        ThrowNotFoundIfFalse(() => condition, paramName, type, id);
    }

    public static void ThrowNotFoundIfFalse(Func<bool> condition, string paramName, Type type, Guid id)
    {
        if (!condition())
        {
            // With a non-empty id the message includes the id; with Guid.Empty it is left out, for
            // example "Parameter x. Object 'Room' not found."
            if (id != Guid.Empty)
            {
                throw new InvalidRequestDataException($"Parameter {paramName}. Object '{type.Name}' with id '{id}' not found.");
            }

            throw new InvalidRequestDataException($"Parameter {paramName}. Object '{type.Name}' not found.");
        }
    }

    public static void ThrowIfFalse(bool condition, string message)
    {
        if (!condition)
        {
            throw new InvalidRequestDataException(message);
        }
    }
}
