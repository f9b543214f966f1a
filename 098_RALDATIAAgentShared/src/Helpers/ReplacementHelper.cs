using System.Linq;
using RALDATIA.Agent.Shared.Models;
using RALDATIA.Common.Extensions;

namespace RALDATIA.Agent.Shared.Helpers
{
    /// <summary>
    /// Fills "{{name}}" placeholders of a text with device variable values in the given language,
    /// falling back to the variable's first value. Unknown placeholders stay as they are.
    /// </summary>
    public static class ReplacementHelper
    {
        public static string SubstituteVariables(string text, DeviceVariable[] variables, string language)
        {
            if (string.IsNullOrEmpty(text) || variables == null)
            {
                return text;
            }

            foreach (var variable in variables.Where(x => !string.IsNullOrEmpty(x.Name) && x.Values != null))
            {
                if (!variable.Values.TryGetValue(language, out var value))
                {
                    value = variable.Values.Values.FirstOrDefault();
                }

                text = text.ReplacePlaceholder(variable.Name, value);
            }

            return text;
        }
    }
}
