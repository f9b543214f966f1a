/*
 * Carries the outcome of system proxy detection: an error flag and message, plus host, port and
 * credentials when they were found.
 */
namespace RALDATIA.Agent.GalraNoClient.Extensions
{
    public class ProxyParams
    {
        public bool? Error { get; set; }
        public string? Message { get; set; }

        public string? Host { get; set; }
        public string? Port { get; set; }
        public string? User { get; set; }
        public string? Password { get; set; }
    }
}
