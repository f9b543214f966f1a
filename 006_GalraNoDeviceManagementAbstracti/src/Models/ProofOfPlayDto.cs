/*
 * One proof-of-play row: which content and file played on which device and group, with an order
 * id, a repeat count and a display time.
 */
using System;
using GalraNo.Common.Domain.Enums;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class ProofOfPlayDto
    {
        public ContentType ContentType { get; set; }

        public Guid ContentId { get; set; }

        public string FileName { get; set; }

        public Guid DeviceId { get; set; }

        public string DeviceName { get; set; }

        public string GroupName { get; set; }

        public string OrderId { get; set; }

        public int RepeatCount { get; set; }

        public long DisplayTimeMs { get; set; }
    }
}
