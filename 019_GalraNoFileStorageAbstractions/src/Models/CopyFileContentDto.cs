/*
 * Source and destination file ids for copying content from one file into another.
 */
using System;

namespace GalraNo.FileStorage.Abstractions.Models;

public class CopyFileContentDto
{
    public Guid SourceFileId { get; set; }
    public Guid DestinationFileId { get; set; }
}
