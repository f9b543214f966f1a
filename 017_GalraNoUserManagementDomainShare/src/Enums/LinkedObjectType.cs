namespace GalraNo.UserManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Kind of object an auth code is linked to. No caller names a member; values travel as numbers.
    /// </summary>
    public enum LinkedObjectType
    {
    }
}
