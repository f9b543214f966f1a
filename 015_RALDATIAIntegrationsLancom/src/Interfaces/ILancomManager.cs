/*
 * Declares the operation that fetches one voucher as shared login credentials.
 */
using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Integrations.Lancom.Interfaces;

public interface ILancomManager
{
    Task<Voucher?> GetVoucher(CancellationToken cancellationToken);
}
