/*
 * For one content id, gives the user groups it is shared with and the single AccessType applied.
 */
using System;
using GalraNo.Common.Domain.Abstractions.Enums;

namespace GalraNo.ProjectManagement.Abstractions.Models
{
    public class SharedContentInfoDto
    {
        public Guid Id { get; set; }

        public Guid[] UserGroupIds { get; set; }

        public AccessType AccessType { get; set; }
    }
}
