/*
 * Lists voucher providers; CiscoIse and ExtremeCloud are aliases with equal values.
 */
namespace RALDATIA.Agent.Shared.Enums;

public enum VoucherProvider
{
    Cisco,
    ExtremeCloudIq,
    Lancom,

    // Names 056 VoucherManager uses.
    CiscoIse = Cisco,
    ExtremeCloud = ExtremeCloudIq
}
