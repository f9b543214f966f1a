using System;

namespace RALDATIA.Agent.Shared.Interfaces.EmbeddedBrowser
{
    /// <summary>
    /// Tracks registered hosts so a browser can be found by identifier without knowing which host
    /// owns it.
    /// </summary>
    public interface IEmbeddedBrowsersManager
    {
        /// <summary>
        /// Registers the host.
        /// </summary>
        /// <param name="host">The host.</param>
        void RegisterHost(IEmbeddedBrowsersHost host);

        /// <summary>
        /// Un registers the host.
        /// </summary>
        /// <param name="host">The host.</param>
        void UnRegisterHost(IEmbeddedBrowsersHost host);

        /// <summary>
        /// Gets the host.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>IEmbeddedBrowsersHost.</returns>
        IEmbeddedBrowsersHost GetHost(Guid id);

        /// <summary>
        /// Gets the browser.
        /// </summary>
        /// <param name="browserId">The browser identifier.</param>
        /// <returns>IEmbeddedBrowser.</returns>
        IEmbeddedBrowser GetBrowser(Guid browserId);
    }
}
