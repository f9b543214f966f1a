namespace RALDATIA.Agent.Shared.Exceptions;

/// <summary>
/// For scenarios when id is valid but object is not found, for example it was deleted.
/// </summary>
public class NotFoundException : Exception
{
    public NotFoundException(string itemType, Guid id) : base($"{itemType}: item with id='{id}' not found.")
    {
    }

    public NotFoundException(string itemType, string name) : base($"{itemType}: item with name='{name}' not found.")
    {
    }

    /// <summary>
    /// The message names the generic type and the id.
    /// </summary>
    public static void ThrowIfNull<T>(T? ob, Guid id)
    {
        if (ob == null)
        {
            throw new NotFoundException(typeof(T).Name, id);
        }
    }

    public static void ThrowIfNull<T>(T? ob, string name)
    {
        if (ob == null)
        {
            throw new NotFoundException(typeof(T).Name, name);
        }
    }
}
