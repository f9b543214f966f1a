using RALDATIA.Integrations.Common;

namespace RALDATIA.Integrations.Salto;

/// <summary>
/// The Salto token service, a type of its own so its token handler gets this one.
/// </summary>
public interface ITokenServiceSalto : ITokenService
{
}
