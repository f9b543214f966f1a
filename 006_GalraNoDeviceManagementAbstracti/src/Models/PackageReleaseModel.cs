/*
 * Input for a release that names its package either by an optional id or by name.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class PackageReleaseModel
    {
        public Guid? PackageId { get; set; }

        public string PackageName { get; set; }

        public Guid FileId { get; set; }

        public string Version { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Force starts false unless the caller sets it.
        /// </summary>
        public bool Force { get; set; } = false;
    }
}
