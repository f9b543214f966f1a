/*
 * Settings shared by the create, update and read models of a folder synced from external storage.
 * They cover the name, external folder id, credential, sync period, daily UTC time as a string,
 * and whether subfolders sync.
 */
using System;
using GalraNo.FileStorage.Abstractions.Enums;

namespace GalraNo.FileStorage.Abstractions.Models.ExtStorageFolder;

public abstract class ExtStorageFolderBaseProperties
{
    public string Name { get; set; }
    public string ExternalFolderId { get; set; }
    public Guid CredentialId { get; set; }
    public FoldersSyncPeriod FoldersSyncPeriod { get; set; }
    public string FolderSyncDailyTimeUtc { get; set; }
    public bool SyncSubfolders { get; set; }
}
