/*
 * Module name and file ids, matching the arguments of UpdateFileModules.
 */
using System;

namespace GalraNo.FileStorage.Abstractions.Models;

public class UpdateFileModulesDto
{
    public string Module { get; set; }
    public Guid[] FileIds { get; set; }
}
