/*
 * Discovers plugins with MEF and wires them into a Unity container. LoadPlugins builds a catalog
 * of the assemblies that match the plugin file pattern, both in the Plugins folder next to the
 * executing assembly and in those of its direct subfolders whose names contain "Plugin". For every
 * exported IPluginInfo it lets the info register into the container, resolves the plugin type from
 * the container and lets that plugin register too. RunPlugins and StopPlugins then call Run and
 * Stop in that same load order, and FindPlugin looks plugins up by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using RALDATIA.Agent.Shared.Interfaces;
using NLog;
using Unity;

namespace RALDATIA.Services
{
    public class PluginsRunner : IPluginsRunner, IPluginsSearcher
    {
        public const string PluginsSubFolder = "Plugins";
        private const string PluginSearchPattern = @"RALDATIA.Plugin.*.dll";

        private readonly IUnityContainer _unityContainer;
        public IPluginInfo[] PluginInfos => _pluginInfos.ToArray();

        private readonly List<IPluginInfo> _pluginInfos = new List<IPluginInfo>();
        private readonly List<IPlugin> _plugins = new List<IPlugin>();
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();

        public PluginsRunner(IUnityContainer unityContainer)
        {
            _unityContainer = unityContainer;

            var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            Debug.Assert(path != null, "path != null");
            PluginsFolderPath = Path.Combine(path, PluginsSubFolder);
        }

        public bool PluginsLoaded { get; private set; }

        public string PluginsFolderPath { get; }

        public void RunPlugins()
        {
            foreach (var plugin in _plugins)
            {
                _logger.Info("Plugin " + plugin.GetType().FullName + " starting");

                plugin.Run();

                _logger.Info("Plugin " + plugin.GetType().FullName + " started");
            }
        }

        public void LoadPlugins()
        {
            var cc = Compose();

            // Without a Plugins folder no plugins are loaded, but PluginsLoaded is still set to
            // true.
            if (cc != null)
            {
                _pluginInfos.AddRange(cc.GetExports<IPluginInfo>().Select(x => x.Value));

                foreach (var pluginInfo in _pluginInfos)
                {
                    var pluginInfoType = pluginInfo.Type;
                    _logger.Info("Process plugin " + pluginInfoType.FullName + ".");

                    // The info registers first so that the container can build the plugin type in
                    // the next step; the resolved plugin then adds its own registrations.
                    pluginInfo.Register(_unityContainer);

                    var plugin = (IPlugin)_unityContainer.Resolve(pluginInfoType);
                    
                    plugin.Register(_unityContainer);
                    _plugins.Add(plugin);
                }
            }

            PluginsLoaded = true;
        }

        public void LoadPlugins(Microsoft.Extensions.DependencyInjection.IServiceCollection serviceCollection)
        {
            // This runner works only with the Unity container; the IServiceCollection path is
            // served by PluginsRunnerNew.
            throw new NotSupportedException();
        }

        public void StopPlugins()
        {
            foreach (var plugin in _plugins)
            {
                plugin.Stop();
            }
        }

        private CompositionContainer Compose()
        {
            if (Directory.Exists(PluginsFolderPath))
            {
                var aggregateCatalog = new AggregateCatalog(new DirectoryCatalog(PluginsFolderPath, PluginSearchPattern));

                // Only direct subfolders are searched, each with the same file pattern, e.g.
                // Plugins/SomePlugin/RALDATIA.Plugin.X.dll is found but deeper levels are not.
                foreach (var dir in Directory.EnumerateDirectories(PluginsFolderPath, "*Plugin*", SearchOption.TopDirectoryOnly))
                {
                    aggregateCatalog.Catalogs.Add(new DirectoryCatalog(dir, PluginSearchPattern));
                }

                var container = new CompositionContainer(aggregateCatalog);

                container.ComposeParts(this);

                return (container);
            }
            else
            {
                return (null);
            }
        }

        public IPlugin FindPlugin(string pluginName)
        {
            // Returns the first plugin whose Name matches exactly, or null when none does or
            // LoadPlugins has not run.
            return _plugins.FirstOrDefault(x => x.Name == pluginName);
        }
    }
}
