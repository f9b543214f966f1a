/*
 * Returns a generated voucher's login and password as plain strings.
 */
namespace RALDATIA.Agent.Shared.Models;

public class GenerateWlanVoucherResponse
{
    public string Login { get; set; }
    public string Password { get; set; }
}
