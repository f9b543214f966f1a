/*
 * Read shape of one package release: stored file id, two URL strings, version, description, author
 * name and creation time.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class PackageReleaseDto
    {
        public Guid FileId { get; set; }

        public string FileUrl { get; set; }

        public string DownloadUrl { get; set; }

        public string Version { get; set; }

        public string Description { get; set; }

        public string CreatedBy { get; set; }

        public DateTime CreatedDate { get; set; }
    }
}
