/*
 * Fetches a guest voucher for a visitor from the back end selected by the caller's provider value.
 * Each back end is wrapped in Lazy, so only a selected one is created, on first use, and then
 * reused. Cisco ISE receives a user name built from the visitor's names, ExtremeCloud IQ receives
 * the whole visitor, and Lancom receives no visitor data.
 */
using RALDATIA.Agent.Shared.Enums;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Integrations.Cisco;
using RALDATIA.Integrations.ExtremeCloudIq;
using RALDATIA.Integrations.Lancom.Interfaces;
using System.Text.RegularExpressions;

namespace RALDATIA.Plugin.VoucherManager;

public class VoucherManager
{
    private readonly Lazy<ICiscoIseManager> _ciscoIseManager;

    private readonly Lazy<IExtremeCloudIqManager> _extremeCloudIqClient;

    private readonly Lazy<ILancomManager> _lancomManager;

    public VoucherManager(Lazy<ICiscoIseManager> ciscoIseManager, Lazy<IExtremeCloudIqManager> extremeCloudIqClient, Lazy<ILancomManager> lancomManager)
    {
        _ciscoIseManager = ciscoIseManager;
        _extremeCloudIqClient = extremeCloudIqClient;
        _lancomManager = lancomManager;
    }


    public async Task<Voucher?> GetVoucher(VoucherProvider provider,VisitorDto visitor, CancellationToken cancellationToken)
    {
        switch (provider)
        {
            case VoucherProvider.CiscoIse:
                {
                    // Names are joined with no separator and all whitespace is then stripped, so
                    // "Anna Maria" and "Smith" become "AnnaMariaSmith"; a null name part adds
                    // nothing.
                    var userName = visitor.FirstName + visitor.LastName;
                    userName =  Regex.Replace(userName, @"\s+", "");
                    return await _ciscoIseManager.Value.GetVoucher(userName, cancellationToken);
                }
            case VoucherProvider.ExtremeCloud:
                {
                    return await _extremeCloudIqClient.Value.GetVoucher(visitor, cancellationToken);
                }
            case VoucherProvider.Lancom:
                {
                    return await _lancomManager.Value.GetVoucher(cancellationToken);
                }
            // Any other provider value throws instead of returning null.
            default:
                throw new InvalidOperationException("Voucher provider is not supported.");
        }
    }
}
