/*
 * Identifies a consent file by its Guid.
 */
using System;

namespace GalraNo.UserManagement.Models;

public class ConsentSignDto
{
    public Guid ConsentFileId { get; set; }
}
