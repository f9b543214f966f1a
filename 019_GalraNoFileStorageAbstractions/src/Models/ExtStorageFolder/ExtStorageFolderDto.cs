/*
 * Read model of an external storage folder. It has the shared settings plus its id, company, data
 * source, external folder name, creator name and the optional last sync time.
 */
using System;
using GalraNo.FileStorage.Domain.Shared.Enums;

namespace GalraNo.FileStorage.Abstractions.Models.ExtStorageFolder;

public sealed class ExtStorageFolderDto : ExtStorageFolderBaseProperties
{
    public Guid CompanyId { get; set; }
    public Guid Id { get; set; }
    public FolderSyncDataSource DataSource { get; set; }
    public string ExternalFolderName { get; set; }
    public string CreatorFullName { get; set; }
    public DateTime? LastSyncTimestamp { get; set; }
}
