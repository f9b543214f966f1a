namespace RALDATIA.Devices.Common.Models;

/// <summary>
///     A command to perform a payment
/// </summary>
public class CommandPayDto
{
    /// <summary>
    /// Name under which this command is sent; unlike the other command names it is a mutable static
    /// field, not a constant.
    /// </summary>
    public static string CommandName = "pay";

    /// <summary>
    ///     Money amount as decimal form
    /// </summary>
    public decimal Amount { get; set; }

    /// <summary>
    ///     Context Id of deposit message
    /// </summary>
    public string ContextId { get; set; }
}
