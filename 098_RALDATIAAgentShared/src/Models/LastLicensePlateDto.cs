/*
 * Holds a single license plate as a plain settable string.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class LastLicensePlateDto
    {
        public string LicensePlate { get; set; }
    }
}
