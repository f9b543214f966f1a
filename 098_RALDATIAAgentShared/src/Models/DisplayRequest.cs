namespace RALDATIA.Agent.Shared.Models;

/// <summary>
/// Text lines for a LED display, one entry per line.
/// </summary>
public class DisplayRequest
{
    public string[] Lines { get; set; }
}
