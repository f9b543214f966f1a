using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace RALDATIA.Agent.GalraNoClient.Services.Interfaces
{
    /// <summary>
    /// The HTTP calls the clients make, so a client can be handed a configured HttpClient.
    /// </summary>
    public interface IHttpClient
    {
        Task<HttpResponseMessage> GetAsync(string requestUri, CancellationToken cancellationToken);
        Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken);
        Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content, CancellationToken cancellationToken);
    }
}
