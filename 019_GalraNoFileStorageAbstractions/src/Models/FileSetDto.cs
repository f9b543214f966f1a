/*
 * A named set of files with its type and dates. Id is a string, not a Guid, and Items holds string
 * key-value pairs.
 */
using GalraNo.FileStorage.Domain.Shared.Enums;
using System;
using System.Collections.Generic;

namespace GalraNo.FileStorage.Abstractions.Models;

public class FileSetDto
{
    public string Id { get; set; }
    public string Name { get; set; }
    public FileSetType Type { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime ModifiedDate { get; set; }

    public IDictionary<string, string> Items { get; set; }
}
