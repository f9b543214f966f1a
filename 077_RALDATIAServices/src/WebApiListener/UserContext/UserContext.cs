/*
 * Caller identity taken from the token claims; missing ids are Guid.Empty.
 */
namespace RALDATIA.Services.WebApiListener.UserContext;

public class UserContext
{
    public Guid HardwareInstanceId { get; set; }
    public Guid CompanyId { get; set; }
    public string? HardwareName { get; set; }
    public string[]? Roles { get; set; }
}
