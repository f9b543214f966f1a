/*
 * Exposes a single read-only setting: whether logs are stored.
 */
namespace RALDATIA.Agent.Shared.Interfaces
{
    public interface ISettingsProvider
    {
        bool StoreLogs { get; }
    }
}
