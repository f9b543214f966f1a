/*
 * Loads a plugin assembly and its private dependencies into a separate, collectible load context,
 * reusing any assembly the host already loaded into the default context so shared contract types
 * stay identical.
 */
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace RALDATIA.Services
{
  public sealed class PluginLoadContext : AssemblyLoadContext
  {
      private readonly AssemblyDependencyResolver _resolver;

      public PluginLoadContext(string pluginPath) : base(true)
      {
          _resolver = new AssemblyDependencyResolver(pluginPath);
      }

      protected override Assembly? Load(AssemblyName assemblyName)
      {
          var loaded = Default.Assemblies.FirstOrDefault(a => a.GetName().Name == assemblyName.Name);

          if (loaded is not null)
              return loaded;

          var assemblyPath = _resolver.ResolveAssemblyToPath(assemblyName);

          if (assemblyPath is not null)
              return LoadFromAssemblyPath(assemblyPath);
        
          // Returning null lets the runtime fall back to the default context.
          return null;
      }
  }
}
