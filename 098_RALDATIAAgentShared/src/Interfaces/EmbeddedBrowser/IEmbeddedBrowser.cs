using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Shared.Interfaces.EmbeddedBrowser
{
    /// <summary>
    /// One embedded browser instance, addressed by identifier through its host.
    /// </summary>
    public interface IEmbeddedBrowser
    {
        /// <summary>
        /// Moves the specified dto.
        /// </summary>
        /// <param name="data">The dto.</param>
        void Move(MoveBrowserDto data);

        /// <summary>
        /// Closes this instance.
        /// </summary>
        void Close();

        /// <summary>
        /// Redirects the specified dto.
        /// </summary>
        /// <param name="data">The dto.</param>
        void Redirect(RedirectBrowserDto data);
    }
}
