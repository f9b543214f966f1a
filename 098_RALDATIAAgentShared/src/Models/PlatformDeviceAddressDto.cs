/*
 * Latitude and longitude as nullable doubles, so either may be absent.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class PlatformDeviceAddressDto
    {
        public double? Latitude { get; set; }

        public double? Longitude { get; set; }
    }
}
