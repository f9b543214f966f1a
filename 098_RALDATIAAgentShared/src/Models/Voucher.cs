/*
 * Login and password pair for a voucher, held as plain strings.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class Voucher
    {
        public string Login { get; set; }
        public string Password { get; set; }
    }
}
