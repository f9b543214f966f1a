/*
 * Id-only list of resources as a Guid array.
 */
using System;

namespace GalraNo.UserManagement.Models;

public sealed class CompanyResourcesDto
{
    public Guid[] ResourceIds { get; set; }
}
