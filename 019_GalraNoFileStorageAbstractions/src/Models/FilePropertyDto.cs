/*
 * A single property value of one file, as returned by the bulk property lookups.
 */
using System;

namespace GalraNo.FileStorage.Abstractions.Models;

public class FilePropertyDto
{
    public Guid FileId { get; set; }
    public string Value { get; set; }
}
