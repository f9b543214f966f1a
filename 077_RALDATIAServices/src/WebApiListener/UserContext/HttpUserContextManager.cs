/*
 * Builds the caller's context from the claims of the current HTTP request's user: the hardware
 * instance id from the standard name claim, plus the hardware name, the company id and the roles.
 * The result is cached in the instance after the first successful parse. Because the manager is
 * registered as scoped, each request parses its own token.
 */
using Microsoft.AspNetCore.Http;

namespace RALDATIA.Services.WebApiListener.UserContext;

public class HttpUserContextManager: IUserContextManager
{
    private readonly IHttpContextAccessor _httpContextAccessor;
    private UserContext? _current;

    public HttpUserContextManager(IHttpContextAccessor httpContextAccessor)
    {
        _httpContextAccessor = httpContextAccessor;
    }

    /// <summary>
    /// Parses only when no context is cached and a request with a user exists; without an
    /// HttpContext it returns null and tries again on the next call.
    /// </summary>
    public UserContext? Current()
    {
        if (_current == null && _httpContextAccessor.HttpContext?.User != null)
        {
            _current = ParseToken(_httpContextAccessor.HttpContext);
        }
        return _current;
    }
    
    public string? HardwareName => Current()?.HardwareName;

    /// <summary>
    /// Returns Guid.Empty when there is no context or no company_id claim.
    /// </summary>
    public Guid CompanyId => Current()?.CompanyId ?? Guid.Empty;

    private UserContext? ParseToken(HttpContext httpContext)
    {
        var hardwareInstanceIdString = httpContext.User.FindFirst("http://schemas.xmlsoap.org/ws/2005/05/identity/claims/name")?.Value;
        var hardwareName = httpContext.User.FindFirst("hardware_name")?.Value;
        var companyIdString = httpContext.User.FindFirst("company_id")?.Value;

        // Missing or empty id claims become Guid.Empty, while a malformed GUID makes Guid.Parse
        // throw FormatException.
        var userContext = new UserContext
        {
            HardwareInstanceId = string.IsNullOrEmpty(hardwareInstanceIdString) ? Guid.Empty : Guid.Parse(hardwareInstanceIdString),
            CompanyId = string.IsNullOrEmpty(companyIdString) ? Guid.Empty : Guid.Parse(companyIdString),
            HardwareName = hardwareName,
            Roles = httpContext.User.FindAll("http://schemas.microsoft.com/ws/2008/06/identity/claims/role").Select(x => x.Value).ToArray()
        };

        return userContext;
    }
}
