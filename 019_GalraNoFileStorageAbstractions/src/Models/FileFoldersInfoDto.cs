/*
 * A file's folder id together with the ids of shared folders; the array property is kept because
 * the object is serialized, as the suppression states.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace GalraNo.FileStorage.Abstractions.Models;

[SuppressMessage("Performance", "CA1819:Properties should not return arrays", Justification = "This object is serializable")]
public sealed class FileFoldersInfoDto
{
    public Guid? FolderId { get; set; }
    public Guid[] SharedFolderIds { get; set; }
}
