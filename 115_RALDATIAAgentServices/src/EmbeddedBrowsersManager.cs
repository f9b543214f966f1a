/*
 * Keeps a registry of embedded-browser hosts and looks up hosts and browsers across them. Hosts
 * are added and removed through RegisterHost and UnRegisterHost, and each change logs the host
 * count and total browser count. Browser lookup asks each host in registration order and returns
 * the first match.
 */
using System.Collections.Generic;
using System.Linq;
using RALDATIA.Agent.Shared.Interfaces.EmbeddedBrowser;
using NLog;

namespace RALDATIA.Agent.Services;

public class EmbeddedBrowsersManager : IEmbeddedBrowsersManager
{
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();
    private readonly List<IEmbeddedBrowsersHost> _hosts = new();

    public void RegisterHost(IEmbeddedBrowsersHost host)
    {
        _hosts.Add(host);

        _logger.Trace($"{_hosts.Count} hosts. {_hosts.Sum(x => x.BrowsersCount)} browsers.");
    }

    public void UnRegisterHost(IEmbeddedBrowsersHost host)
    {
        _hosts.Remove(host);

        _logger.Trace($"{_hosts.Count} hosts. {_hosts.Sum(x => x.BrowsersCount)} browsers.");
    }

    public IEmbeddedBrowsersHost? GetHost(Guid id)
    {
        // Guid.Empty acts as "any host": it returns the earliest registered host, or null when
        // none are registered.
        return id == Guid.Empty ? _hosts.FirstOrDefault() : _hosts.FirstOrDefault(x => x.Id == id);
    }

    public IEmbeddedBrowser? GetBrowser(Guid browserId)
    {
        foreach (var host in _hosts)
        {
            var browser = host.GetBrowser(browserId);

            if (browser != null)
            {
                return browser;
            }
        }

        return null;
    }
}
