// Stand-in for the GalraNo cloud platform (not the real service): command-line entry point.
// Usage: dotnet run --project stubs/GalraNoServer -- <port>   (port 0 picks a free one)
namespace GalraNoServer;

internal static class Program
{
    private static int Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 5005;
        string baseUrl = GalraNoServerHost.Start(port);
        Console.WriteLine($"GalraNoServer listening on {baseUrl}");
        Console.WriteLine("Areas: " + string.Join(", ", GalraNoServerHost.AreaPrefixes.Select(p => baseUrl + p)));
        GalraNoServerHost.WaitForShutdown();
        return 0;
    }
}
