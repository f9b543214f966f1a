using RALDATIA.Integrations.Common;

namespace RALDATIA.Integrations.Lancom.Interfaces;

/// <summary>
/// The Lancom token service, a type of its own so its token handler gets this one.
/// </summary>
public interface ILancomTokenService : ITokenService
{
}
