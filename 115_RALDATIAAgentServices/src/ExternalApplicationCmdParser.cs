/*
 * Splits a stored command line into an executable path, an argument string and options read from a
 * trailing JSON object. The executable ends at a closing quote when the line starts with one, or
 * otherwise at the first space.
 */
using System.Runtime.CompilerServices;
using System.Text.Json;
using RALDATIA.Agent.Services.Models;

namespace RALDATIA.Agent.Services;

public class ExternalApplicationCmdParser
{
    public static (string, string, ExternalApplicationOptions options) SplitArgs(string commandLine)
    {
        string executableName;
        string arguments = string.Empty;
        var options = new ExternalApplicationOptions();

        commandLine = commandLine.Trim();

        var i = commandLine.IndexOf('{');

        // A '{' is read as options only at index 2 or later. For example, `app.exe {"a":1}` gives
        // i = 8, so the JSON text is deserialized and "app.exe" is what remains.
        if (i >= 2)
        {
            var x = commandLine.Substring(i);
            options = JsonSerializer.Deserialize<ExternalApplicationOptions>(x);
            commandLine = commandLine.Substring(0, i).Trim();
        }

        var separator = ' ';

        if (commandLine.StartsWith("\""))
        {
            separator = '"';
        }

        var endIndex = commandLine.IndexOf(separator, 1);

        // At least two characters must follow the separator; otherwise the whole line is kept as
        // the executable name and the arguments stay empty. For example, `"C:\a b.exe" -x` has
        // endIndex 10, which gives the executable `C:\a b.exe` and the arguments "-x".
        if (endIndex > 1 && endIndex < commandLine.Length - 2)
        {
            executableName = commandLine[..endIndex];
            arguments = commandLine[(endIndex + 1)..];
        }
        else
        {
            executableName = commandLine;
        }

        executableName = executableName.Trim('"');
        arguments = arguments.Trim(' ');

        return (executableName, arguments, options);
    }
}
