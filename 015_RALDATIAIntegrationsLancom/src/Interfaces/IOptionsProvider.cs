/*
 * Declares access to the API secret, the voucher request template, the validity offset and a cache
 * reset.
 */
namespace RALDATIA.Integrations.Lancom.Interfaces
{
    public interface IOptionsProvider
    {
        Task<string> GetSecret(CancellationToken cancellationToken);
        string GetVoucherRequestPayload();
        int? GetVoucherValidDays();
        void Reset();
    }
}
