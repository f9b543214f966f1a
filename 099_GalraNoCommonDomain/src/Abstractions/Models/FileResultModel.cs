using System.IO;

namespace GalraNo.Common.Domain.Abstractions.Models;

/// <summary>
/// File payload: a content stream with its file name and media type.
/// </summary>
public class FileResultModel
{
    public Stream Content { get; set; }
    public string FileName { get; set; }
    public string ContentType { get; set; }
}
