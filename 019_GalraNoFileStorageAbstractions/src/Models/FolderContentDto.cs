/*
 * Content of one folder: its subfolders, its files and a total item count.
 */
using System;
namespace GalraNo.FileStorage.Abstractions.Models;

public class FolderContentDto
{
    public Guid Id { get; set; }
    public FolderDto[] Folders { get; set; }
    public FileDto[] Files { get; set; }
    public long TotalItems { get; set; }
}
