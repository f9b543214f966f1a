namespace GalraNo.Common.Models.Enums
{
    /// <summary>
    /// State of an import or sync job (020 SyncUsersJobInfoDto). No caller names a member; values travel as numbers.
    /// </summary>
    public enum ImportEntityStatus
    {
    }
}
