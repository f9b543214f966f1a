/*
 * Supplies what a platform proxy needs: an enable flag, a token, allowed prefixes, a headers
 * timeout, an HttpClient, and building the target Uri from a path and query string.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace RALDATIA.Agent.GalraNoClient.Interfaces
{
    public interface IPlatformProxyClient
    {
        bool IsEnabled { get; }
        string AccessToken { get; }
        IReadOnlyCollection<string> AllowedPrefixes { get; }
        TimeSpan HeadersTimeout { get; }
        HttpClient HttpClient { get; }
        Uri BuildTargetUri(string path, string queryString);
    }
}
