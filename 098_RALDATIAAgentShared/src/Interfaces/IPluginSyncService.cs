/*
 * Declares asynchronous syncing of the plugins folder at a given path.
 */
namespace RALDATIA.Agent.Shared.Interfaces;

public interface IPluginSyncService
{
    Task Sync(string pluginsFolderPath, CancellationToken cancellationToken);
}
