/*
 * Discovers plugins by reflection, loading each plugin assembly into its own PluginLoadContext,
 * and works in two phases around Microsoft dependency injection. LoadPlugins(IServiceCollection)
 * scans the Plugins folder and all its subfolders for assemblies that match the plugin pattern,
 * creates every IPluginInfo type found there and lets each one register services. RunPlugins,
 * which needs SetClassFactory to have been called, creates each plugin type through the class
 * factory and then calls Run on every plugin. StopPlugins and FindPlugin only see plugins that
 * RunPlugins has created.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Devices.Domain;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using NLog;
using ILogger = Microsoft.Extensions.Logging.ILogger;

namespace RALDATIA.Services
{
  public class PluginsRunnerNew : IPluginsRunner, IPluginsSearcher
  {
    private const string PluginSearchPattern = @"RALDATIA.Plugin.*.dll";
    /// <summary>
    /// Optional: every use goes through ?., so nothing is logged through it until SetLogger is
    /// called; the registration phase logs through NLog instead.
    /// </summary>
    private ILogger _logger;
    private IClassFactory _classFactory;
    public IPluginInfo[] PluginInfos => _pluginInfos.ToArray();

    private readonly List<IPluginInfo> _pluginInfos = new();
    private readonly List<IPlugin> _plugins = new();
    /// <summary>
    /// Holds every load context created in Compose for the lifetime of the runner.
    /// </summary>
    private readonly List<PluginLoadContext> _pluginLoadContexts = new();
    private readonly Logger _nlogLogger = LogManager.GetCurrentClassLogger();

    public PluginsRunnerNew()
    {
      var path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      Debug.Assert(path != null, "path != null");
      PluginsFolderPath = Path.Combine(path, "Plugins");
    }

    public void SetClassFactory(IClassFactory classFactory)
    {
      _classFactory = classFactory;
    }

    public void SetLogger(ILogger logger)
    {
      _logger = logger;
    }

    public bool PluginsLoaded { get; private set; }

    public string PluginsFolderPath { get; }

    public void RunPlugins()
    {
      Debug.Assert(_classFactory != null, nameof(_classFactory) + " != null");
      // All plugins are created before any of them is run, so an exception during creation stops
      // the call before any Run.
      foreach (var pluginInfo in _pluginInfos)
      {
        var pluginType = pluginInfo.Type;
        _logger?.LogInformation("Create plugin {PluginName}.", pluginType.FullName);

        var plugin = (IPlugin) _classFactory.Create(pluginType);
        _plugins.Add(plugin);
      }
      
      foreach (var plugin in _plugins)
      {
        var pluginName = plugin.GetType().FullName;
        _logger?.LogInformation("Plugin {PluginName} starting", pluginName);
        plugin.Run();
        _logger?.LogInformation("Plugin {PluginName} started", pluginName);
      }
    }

    public void LoadPlugins()
    {
      throw new NotSupportedException();
    }

    public void LoadPlugins(IServiceCollection serviceCollection)
    {
      _pluginInfos.AddRange(Compose());

      foreach (var pluginInfo in _pluginInfos)
      {
          var pluginInfoType = pluginInfo.Type;
          _nlogLogger.Info("Register plugin " + pluginInfoType.FullName + ".");

          pluginInfo.Register(serviceCollection);
      }

      PluginsLoaded = true;
    }

    public void StopPlugins()
    {
      foreach (var plugin in _plugins)
      {
        plugin.Stop();
      }
    }

    private IPluginInfo[] Compose()
    {
       var pluginInfos = new List<IPluginInfo>();

      if (Directory.Exists(PluginsFolderPath))
      {
         var pluginAssemblies = Directory.EnumerateFiles(PluginsFolderPath, PluginSearchPattern, SearchOption.AllDirectories);

          foreach (var pluginAssembly in pluginAssemblies)
          {
              var loadContext = new PluginLoadContext(pluginAssembly);
              _pluginLoadContexts.Add(loadContext);

              var assembly = loadContext.LoadFromAssemblyPath(pluginAssembly);

              // The contract assembly is already in the default context, so PluginLoadContext.Load
              // hands back the host's copy and IsAssignableFrom compares against the same
              // IPluginInfo type the host uses.
              var x = assembly.GetTypes()
                  .Where(x => typeof(IPluginInfo).IsAssignableFrom(x));

              foreach (var type in x)
              {
                  // Each matched type needs a public parameterless constructor.
                  pluginInfos.Add((IPluginInfo)Activator.CreateInstance(type));
              }
          }
      }

      var list = pluginInfos.ToArray();

      return (list);
    }

    public IPlugin FindPlugin(string pluginName)
    {
      // Returns null until RunPlugins has created the plugins, or when no Name matches.
      return _plugins.FirstOrDefault(x => x.Name == pluginName);
    }
  }
}
