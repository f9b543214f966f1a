/*
 * Carries a received DTMF value as a single settable string.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class DtmfReceivedDto 
    {
        public string Value { get; set; }
    }
}
