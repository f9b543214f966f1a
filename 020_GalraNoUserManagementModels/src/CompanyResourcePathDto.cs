/*
 * Maps a resource Guid to its Path string.
 */
using System;

namespace GalraNo.UserManagement.Models;

public sealed class CompanyResourcePathDto
{
    public Guid Id { get; set; }
    public string Path { get; set; }
}
