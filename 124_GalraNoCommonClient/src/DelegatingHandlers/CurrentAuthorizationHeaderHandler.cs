using System.Net.Http.Headers;
using Microsoft.AspNetCore.Http;

namespace GalraNo.Common.Client.DelegatingHandlers;

/// <summary>
/// Sends the request as the current user: copies the Authorization header of the HTTP request
/// being served. Outside a request the outgoing request goes out unchanged.
/// </summary>
public class CurrentAuthorizationHeaderHandler : DelegatingHandler
{
    private readonly IHttpContextAccessor _httpContextAccessor;

    public CurrentAuthorizationHeaderHandler(IHttpContextAccessor httpContextAccessor = null)
    {
        _httpContextAccessor = httpContextAccessor;
    }

    protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        string authorization = _httpContextAccessor?.HttpContext?.Request.Headers.Authorization;
        if (!string.IsNullOrEmpty(authorization) && AuthenticationHeaderValue.TryParse(authorization, out var value))
        {
            request.Headers.Authorization = value;
        }

        return base.SendAsync(request, cancellationToken);
    }
}
