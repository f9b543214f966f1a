using RALDATIA.Integrations.Common;

namespace RALDATIA.Integrations.ExtremeCloudIq;

/// <summary>
/// The ExtremeCloud IQ token service, a type of its own so its token handler gets this one.
/// </summary>
public interface ITokenServiceExtremeCloudIq : ITokenService
{
}
