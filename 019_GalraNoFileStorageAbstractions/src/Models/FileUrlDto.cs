/*
 * Pairs a file id with a URL; FillUrl matches returned entries to items by Id and writes Url into
 * them.
 */
using System;

namespace GalraNo.FileStorage.Abstractions.Models;

public class FileUrlDto
{
    public FileUrlDto()
    {

    }

    public FileUrlDto(Guid id, string url)
    {
        Id = id;
        Url = url;
    }

    public Guid Id { get; set; }
    public string Url { get; set; }
}
