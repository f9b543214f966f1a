using System.IO;

namespace RALDATIA.Agent.Helpers;

/// <summary>
/// The update installer must install into the same scope as the running player: per machine when
/// it runs from Program Files, otherwise per user.
/// </summary>
internal static class MsiScopeHelper
{
    public static string GetMsiCommandLineArgs()
    {
        var applicationPath = AppContext.BaseDirectory;
        var programFiles = new[]
        {
            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles),
            Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86)
        };
        var perMachine = programFiles.Any(x => !string.IsNullOrEmpty(x) &&
            Path.GetFullPath(applicationPath).StartsWith(Path.GetFullPath(x), StringComparison.OrdinalIgnoreCase));

        return perMachine ? "ALLUSERS=1" : "ALLUSERS=2 MSIINSTALLPERUSER=1";
    }
}
