/*
 * A weight reading paired with its alibi number, both set by the caller.
 */
namespace RALDATIA.Devices.Shared.Models
{
    public class StableWeight
    {
        public string? AlibiNumber { get; set; }
        public long Weight { get; set; }
    }
}
