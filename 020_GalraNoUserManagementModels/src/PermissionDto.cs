/*
 * Permission reference: Guid Id, string Key and display Name.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class PermissionDto
{
    public Guid Id { get; set; }
    public string Key { get; set; }
    public string Name { get; set; }
}
