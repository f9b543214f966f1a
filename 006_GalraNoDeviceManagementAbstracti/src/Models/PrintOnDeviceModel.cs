/*
 * Targets one printer by id with an array of file ids.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class PrintOnDeviceModel
    {
        public Guid PrinterId { get; set; }
        public Guid[] FileIds { get; set; }
    }
}
