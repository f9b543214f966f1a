using System;
using System.Linq;
using System.Reflection;

namespace GalraNo.Common.Constants
{
    /// <summary>
    /// Name of a module (plug-in) from its id: the name of its field in PluginsIds, e.g.
    /// "EReceptionist". An unknown id gives the id itself as text.
    /// </summary>
    public static class PluginNamesMapper
    {
        public static string Map(Guid pluginId)
        {
            var field = typeof(PluginsIds).GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(x => x.FieldType == typeof(Guid) && (Guid)x.GetValue(null) == pluginId);
            return field?.Name ?? pluginId.ToString();
        }
    }
}
