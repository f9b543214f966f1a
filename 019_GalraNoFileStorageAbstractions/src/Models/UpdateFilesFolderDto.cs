/*
 * Target folder and file ids for moving several files at once.
 */
using System;
using System.Collections.Generic;

namespace GalraNo.FileStorage.Abstractions.Models;

public class UpdateFilesFolderDto
{
    public Guid? FolderId { get; set; }
    public IEnumerable<Guid> FileIds { get; set; }
}
