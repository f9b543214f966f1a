/*
 * A hardware sequence with a separate Total that is not derived from the sequence.
 */
using System.Collections.Generic;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class HardwaresDto
    {
        public IEnumerable<HardwareDto> Hardwares { get; set; }
        public long Total { get; set; }
    }
}
