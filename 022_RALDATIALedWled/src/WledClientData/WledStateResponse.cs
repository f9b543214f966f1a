namespace RALDATIA.Led.Wled.WledClientData;

/// <summary>
/// Response of the WLED /json/state POST request.
/// </summary>
public class WledStateResponse
{
    /// <summary>
    /// Filled from the reply to a state POST.
    /// </summary>
    public bool Success { get; set; }
}
