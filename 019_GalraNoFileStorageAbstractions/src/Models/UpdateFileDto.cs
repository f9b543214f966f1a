/*
 * Command for UpdateFile: the target file id with its new name, content type and content length.
 */
using System;

namespace GalraNo.FileStorage.Abstractions.Models;

public class UpdateFileDto
{
    public Guid FileId { get; set; }
    public string Name { get; set; }
    public string ContentType { get; set; }
    public long ContentLength { get; set; }
}
