/*
 * Names the port whose LED is to be switched off.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class LedOffRequestDto
    {
        public int PortNumber { get; set; }
    }
}
