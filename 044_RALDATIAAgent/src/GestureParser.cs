using System.Windows.Input;

namespace RALDATIA.Agent;

/// <summary>
/// Reads a key gesture written as text, modifiers first and the key last, separated by commas:
/// "ctrl,p", "ctrl,shift,F12". An empty definition means no gesture (Key.None).
/// </summary>
public static class GestureParser
{
    public static void Parse(string definition, string defaultDefinition, out ModifierKeys modifierKeys, out Key key)
    {
        if (string.IsNullOrWhiteSpace(definition))
        {
            modifierKeys = ModifierKeys.None;
            key = Key.None;
            return;
        }

        // A definition that cannot be read falls back to the default one.
        if (!TryParse(definition, out modifierKeys, out key) && !TryParse(defaultDefinition, out modifierKeys, out key))
        {
            modifierKeys = ModifierKeys.None;
            key = Key.None;
        }
    }

    private static bool TryParse(string definition, out ModifierKeys modifierKeys, out Key key)
    {
        modifierKeys = ModifierKeys.None;
        key = Key.None;
        if (string.IsNullOrWhiteSpace(definition))
            return false;

        var parts = definition.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        for (var i = 0; i < parts.Length - 1; i++)
        {
            switch (parts[i].ToLowerInvariant())
            {
                case "ctrl":
                case "control":
                    modifierKeys |= ModifierKeys.Control;
                    break;
                case "alt":
                    modifierKeys |= ModifierKeys.Alt;
                    break;
                case "shift":
                    modifierKeys |= ModifierKeys.Shift;
                    break;
                case "win":
                case "windows":
                    modifierKeys |= ModifierKeys.Windows;
                    break;
                default:
                    return false;
            }
        }

        return parts.Length > 0 && Enum.TryParse(parts[^1], true, out key) && key != Key.None;
    }
}
