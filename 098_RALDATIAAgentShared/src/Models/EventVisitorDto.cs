/*
 * Holds one license plate as a plain settable string.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class EventVisitorDto
    {
        public string LicensePlate { get; set; }

    }
}
