/*
 * Lists the user groups to share with and the single AccessType they all receive.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public sealed class ShareContentDto
    {
        public Guid[] UserGroupIds { get; set; }

        public AccessType AccessType { get; set; }
    }
}
