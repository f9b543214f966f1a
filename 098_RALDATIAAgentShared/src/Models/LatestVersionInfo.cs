/*
 * Describes an available update: the version string, a description, a file id and the package
 * type.
 */
using System;
using RALDATIA.Agent.Shared.Enums;

namespace RALDATIA.Agent.Shared.Models
{
    public class LatestVersionInfo
    {
        public string NewVersion { get; set; }
        public string Description { get; set; }
        public Guid FileId { get; set; }
        public PackageType PackageType { get; set; }
    }
}
