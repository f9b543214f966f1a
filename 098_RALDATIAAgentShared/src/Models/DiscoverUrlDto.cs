namespace RALDATIA.Agent.Shared.Models;

/// <summary>
/// Address under which the caller reaches this agent's API.
/// </summary>
public class DiscoverUrlDto
{
    public string ApplicationUrl { get; set; }
}
