/*
 * Port number, color string and blink flag for switching an LED on.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class LedOnRequestDto
    {
        public int PortNumber { get; set; }
        public string Color { get; set; }
        public bool Blink { get; set; }
    }
}
