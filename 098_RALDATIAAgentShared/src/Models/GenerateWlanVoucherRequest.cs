/*
 * Request pairing a visitor with the voucher provider to use.
 */
using RALDATIA.Agent.Shared.Enums;

namespace RALDATIA.Agent.Shared.Models;

public class GenerateWlanVoucherRequest
{
    public VisitorDto Visitor { get; set; }
    public VoucherProvider Provider { get; set; }

}
