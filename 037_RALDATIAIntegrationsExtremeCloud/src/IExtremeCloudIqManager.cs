/*
 * Contract for turning a visitor into voucher credentials.
 */
using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Integrations.ExtremeCloudIq;

public interface IExtremeCloudIqManager
{
    Task<Voucher> GetVoucher(VisitorDto visitor, CancellationToken cancellationToken);
}
