/*
 * Target folder for moving one file, nullable like the folder id that ChangeFolder takes.
 */
using System;
namespace GalraNo.FileStorage.Abstractions.Models;

public class UpdateFileFolderDto
{
    public Guid? FolderId { get; set; }
}
