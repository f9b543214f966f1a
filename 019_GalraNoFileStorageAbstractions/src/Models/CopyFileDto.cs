/*
 * Optional target company, folder and copy id for a file copy; each may be left null.
 */
using System;

namespace GalraNo.FileStorage.Abstractions.Models;

public class CopyFileDto
{
    public Guid? CompanyId { get; set; }
    public Guid? FolderId { get; set; }
    public Guid? FileCopyId { get; set; }
}
