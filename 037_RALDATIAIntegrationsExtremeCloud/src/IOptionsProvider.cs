/*
 * Supplies login credentials, the voucher payload template, and a reset of cached credentials.
 */
namespace RALDATIA.Integrations.ExtremeCloudIq;

public interface IOptionsProvider
{
    Task<(string userName, string password)> GetLoginPayload(CancellationToken cancellationToken);

    string GetVoucherRequestPayload();

    void Reset();
}
