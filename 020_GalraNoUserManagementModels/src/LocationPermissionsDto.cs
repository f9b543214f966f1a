/*
 * Permission keys as strings, scoped to one location Guid.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class LocationPermissionsDto
{
    public Guid LocationId { get; set; }
    public string[] Permissions { get; set; }
}
