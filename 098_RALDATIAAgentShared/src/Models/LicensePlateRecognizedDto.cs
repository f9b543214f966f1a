/*
 * Carries a recognized license plate as a single string.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class LicensePlateRecognizedDto
    {
        public string LicensePlate { get; set; }
    }
}
