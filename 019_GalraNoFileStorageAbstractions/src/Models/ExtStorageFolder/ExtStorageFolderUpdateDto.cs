/*
 * Update model that carries exactly the shared external folder settings, with no extra members.
 */
namespace GalraNo.FileStorage.Abstractions.Models.ExtStorageFolder;

public sealed class ExtStorageFolderUpdateDto : ExtStorageFolderBaseProperties;
