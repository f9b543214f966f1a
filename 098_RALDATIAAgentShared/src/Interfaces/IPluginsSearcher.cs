/*
 * Declares finding a plugin by name, with a nullable result.
 */
namespace RALDATIA.Agent.Shared.Interfaces;

public interface IPluginsSearcher
{
    IPlugin? FindPlugin(string pluginName);
}
