/*
 * Release sequence plus a Total held apart from the sequence's own length.
 */
using System.Collections.Generic;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class PackageReleasesDto
    {
        public IEnumerable<PackageReleaseDto> PackageReleases { get; set; }

        public long Total { get; set; }
    }
}
