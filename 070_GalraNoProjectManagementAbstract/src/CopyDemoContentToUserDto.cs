/*
 * Carries only the id of the target user for a demo content copy.
 */
using System;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class CopyDemoContentToUserDto
    {
        public Guid UserId { get; set; }
    }
}
