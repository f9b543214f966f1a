/*
 * Carries the address to redirect a browser to, as a string.
 */
namespace RALDATIA.Agent.Shared.Models
{
    public class RedirectBrowserDto
    {
        public string Url { get; set; }
    }
}
