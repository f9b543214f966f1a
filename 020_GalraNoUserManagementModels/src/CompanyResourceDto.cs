/*
 * Company resource with a name, a description and free-form string tags.
 */
using System;

namespace GalraNo.UserManagement.Models;

public sealed class CompanyResourceDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Description { get; set; }
    public string[] Tags { get; set; }
}
