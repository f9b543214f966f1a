using Microsoft.AspNetCore.Http;

namespace RALDATIA.Agent.Shared.Models;

/// <summary>
/// Form of a card give-out; File is the optional image printed on the card.
/// </summary>
public class CardGiveOutRequest
{
    public string InstanceName { get; set; }
    public bool WaitToApprove { get; set; }
    public IFormFile File { get; set; }
}
