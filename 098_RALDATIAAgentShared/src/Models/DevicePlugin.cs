using System;

namespace RALDATIA.Agent.Shared.Models
{
    /// <summary>
    /// A plug-in package assigned to the device: its file in the file storage and its version.
    /// </summary>
    public record DevicePlugin
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Version { get; set; }
        public Guid FileId { get; set; }
    }
}
