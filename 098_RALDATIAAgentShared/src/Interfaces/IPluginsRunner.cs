/*
 * Declares plugin lifecycle control: loading, optionally into a service collection, running and
 * stopping, plus the folder path and the loaded infos.
 */
using Microsoft.Extensions.DependencyInjection;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IPluginsRunner : IPluginsSearcher
{
    bool PluginsLoaded { get; }

    string PluginsFolderPath { get; }

    void LoadPlugins();

    void LoadPlugins(IServiceCollection serviceCollection);

    void StopPlugins();

    void RunPlugins();

    IPluginInfo[] PluginInfos { get; }
}
