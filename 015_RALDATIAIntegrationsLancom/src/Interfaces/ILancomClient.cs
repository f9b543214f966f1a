/*
 * Declares the client call that posts a JSON payload and returns the first parsed voucher row, or
 * null.
 */
using RALDATIA.Integrations.Lancom.Dto;
using System.Text.Json.Nodes;

namespace RALDATIA.Integrations.Lancom.Interfaces
{
    public interface ILancomClient
    {
        Task<VoucherDto?> GetVoucher(JsonNode payload, CancellationToken cancellationToken);
    }
}
