namespace GalraNo.UserManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Client a user session was opened from. No caller names a member; values travel as numbers.
    /// </summary>
    public enum ClientType
    {
    }

    /// <summary>
    /// How a user session was authenticated. No caller names a member; values travel as numbers.
    /// </summary>
    public enum AuthMethod
    {
    }
}
