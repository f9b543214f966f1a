/*
 * Posts a JSON request body to a caller-given URL through the injected HttpClient and returns the
 * response body as a string, with optional cookie and token headers.
 */
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Threading;
using RALDATIA.Agent.GalraNoClient.Extensions;
using Microsoft.Net.Http.Headers;

namespace RALDATIA.Agent.Integrations.If6040
{
    /// <summary>
    /// Client to work with 6040 device calling service
    /// </summary>
    public class If6040Client : IIf6040Client
    {
        private readonly HttpClient _httpClient;
        
        public If6040Client(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        /// <summary>
        /// The cookie and token headers are added only when their value is non-empty, and the token
        /// goes in a custom "authorizationToken" header rather than Authorization. The response
        /// goes through EnsureSuccessStatusCodeReadContent before the body is read and returned.
        /// </summary>
        public async Task<string> SendRequest(string url, string token, string cookie, string request, CancellationToken cancellationToken)
        {
            var requestMessage = new HttpRequestMessage(HttpMethod.Post, url);
            if (!string.IsNullOrEmpty(cookie))
            {
                requestMessage.Headers.Add(HeaderNames.Cookie, cookie);
            }
            if (!string.IsNullOrEmpty(token))
            {
                requestMessage.Headers.Add("authorizationToken", token);
            }
            requestMessage.Content = new StringContent(request, Encoding.UTF8, "application/json");
            var response = await _httpClient.SendAsync(requestMessage, cancellationToken);
            await response.EnsureSuccessStatusCodeReadContent();
            return await response.Content.ReadAsStringAsync(cancellationToken);
        }
    }
}
