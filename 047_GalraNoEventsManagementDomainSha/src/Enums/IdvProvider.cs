namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Provider of an identity verification profile. No caller names a member; values travel as numbers.
    /// </summary>
    public enum IdvProvider
    {
    }
}
