/*
 * Supplies the absolute base URL that BaseAddressHandler resolves requests against.
 */
namespace RALDATIA.Integrations.Common;

public interface IBaseAddressProvider
{
    Task<string> GetBaseAddress(CancellationToken cancellationToken);
}
