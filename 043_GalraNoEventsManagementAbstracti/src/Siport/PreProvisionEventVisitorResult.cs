namespace GalraNo.EventsManagement.Abstractions.Siport;

/// <summary>
/// Represents result of registering a visitor manually in a location with a pre-provisioned card
/// </summary>
public class PreProvisionEventVisitorResult
{
    /// <summary>
    /// Integer code of the result (0 - success, all other codes - failure)
    /// </summary>
    public int Result { get; set; }
}
