namespace GalraNo.FileStorage.Domain.Shared.Enums;

/// <summary>
/// External provider an ExtStorageFolder syncs with. No caller names a member, so none is declared;
/// values travel as numbers.
/// </summary>
public enum FolderSyncDataSource
{
}
