/*
 * Entry point that reassigns a card holder's access levels for a visit type over a time window.
 */
namespace RALDATIA.Integrations.Salto;

public interface ISaltoManager
{
    Task ReAssignGroup(string cardId, string visitTypeShortName, DateTime start, DateTime end, CancellationToken cancellationToken);
}
