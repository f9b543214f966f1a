/*
 * Create model that adds the data source to the shared external folder settings.
 */
using GalraNo.FileStorage.Domain.Shared.Enums;

namespace GalraNo.FileStorage.Abstractions.Models.ExtStorageFolder;

public class ExtStorageFolderCreateDto : ExtStorageFolderBaseProperties
{
    public FolderSyncDataSource DataSource { get; set; }
}
