/*
 * Single entry point returning a freshly created guest voucher for a visitor name.
 */
using RALDATIA.Agent.Shared.Models;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Integrations.Cisco;

public interface ICiscoIseManager
{
    Task<Voucher> GetVoucher(string name, CancellationToken cancellationToken);
}
