using System;

using RALDATIA.Agent.Shared.Models;

namespace RALDATIA.Agent.Shared.Interfaces.EmbeddedBrowser
{
    /// <summary>
    /// Owns a set of embedded browsers; AddBrowser returns the identifier later used with
    /// GetBrowser.
    /// </summary>
    public interface IEmbeddedBrowsersHost
    {
        /// <summary>
        /// Gets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        Guid Id { get; }

        /// <summary>
        /// Adds the browser.
        /// </summary>
        /// <param name="data">The dto.</param>
        /// <returns>Browser identifier.</returns>
        Guid AddBrowser(AddBrowserDto data);

        /// <summary>
        /// Gets the browser.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>IEmbeddedBrowser.</returns>
        IEmbeddedBrowser GetBrowser(Guid id);

        /// <summary>
        /// Closes the browsers.
        /// </summary>
        void CloseBrowsers();

        /// <summary>
        /// Gets the browsers count.
        /// </summary>
        /// <value>The browsers count.</value>
        int BrowsersCount { get; }
    }
}
