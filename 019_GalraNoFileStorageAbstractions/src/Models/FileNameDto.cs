/*
 * Pairs a file id with its name; GetFilesNames returns arrays of it, and both an empty and a
 * two-value constructor are offered.
 */
using System;

namespace GalraNo.FileStorage.Abstractions.Models;

public class FileNameDto
{
    public FileNameDto()
    {

    }

    public FileNameDto(Guid id, string name)
    {
        Id = id;
        Name = name;
    }

    public Guid Id { get; set; }
    public string Name { get; set; }
}
