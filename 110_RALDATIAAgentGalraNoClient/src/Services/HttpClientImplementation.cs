/*
 * Wraps one HttpClient behind IHttpClient. The client is built on a SocketsHttpHandler whose
 * certificate and connection settings come from static GalraNoHttpClient members when the instance
 * is created. GetAsync, SendAsync and PostAsync pass straight through to that client.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using RALDATIA.Agent.GalraNoClient.Services.Interfaces;

namespace RALDATIA.Agent.GalraNoClient.Services
{
    public class HttpClientImplementation : IHttpClient, IDisposable
    {
        private readonly HttpClient _httpClient;

        public HttpClientImplementation()
        {
            var handler = new SocketsHttpHandler();

            // The flag is read once, in the constructor. Changing it later does not affect
            // handlers that already exist.
            if (GalraNoHttpClient.DisableServerCertificateValidation)
            {
                // SocketsHttpHandler handles certificate validation its own way, which is not affected by ServicePointManager.ServerCertificateValidationCallback.
                // Use dedicated SSL options to accept self signed certificates for proxies or internal platform installations.
                handler.SslOptions = new System.Net.Security.SslClientAuthenticationOptions
                {
                    RemoteCertificateValidationCallback = (sender, cert, chain, errors) =>
                    {
                        return true;
                    }
                };
            }

            // Applied before the handler is given to HttpClient, because handler settings cannot
            // be changed once requests have started.
            GalraNoHttpClient.ApplyConnectionSettingsTo(handler);

            _httpClient = new HttpClient(handler);
        }

        public HttpClientImplementation(string baseAddress): this()
        {
            // The chained parameterless constructor builds the handler and client first. The base
            // address then lets relative request URIs resolve against it.
            _httpClient.BaseAddress = new Uri(baseAddress);
        }

        public Task<HttpResponseMessage> GetAsync(string requestUri, CancellationToken cancellationToken)
        {
            return _httpClient.GetAsync(requestUri, cancellationToken);
        }

        public Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            return _httpClient.SendAsync(request, cancellationToken);
        }

        public Task<HttpResponseMessage> PostAsync(string requestUri, HttpContent content, CancellationToken cancellationToken)
        {
            return _httpClient.PostAsync(requestUri, content, cancellationToken);
        }

        public void Dispose()
        {
            // The handler is owned by this HttpClient, so disposing the client releases the
            // handler and its connections too.
            _httpClient.Dispose();
        }
    }
}
