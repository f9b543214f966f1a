/*
 * A sequence of file sets with a separate Total count.
 */
using System.Collections.Generic;

namespace GalraNo.FileStorage.Abstractions.Models;

public class FileSetsDto
{
    public IEnumerable<FileSetDto> FileSets { get; set; }
    public long Total { get; set; }
}
