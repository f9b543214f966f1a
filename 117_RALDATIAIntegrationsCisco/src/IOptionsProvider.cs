/*
 * Voucher settings read from device variables, plus a hook that clears cached data.
 */
namespace RALDATIA.Integrations.Cisco;

public interface IOptionsProvider
{
    int GetVoucherValidDays();

    string GetVoucherRequestPayload();

    void Reset();
}
