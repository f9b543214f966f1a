using System.Net.Http;
using System.Net.Http.Json;
using System.Threading;
using System.Threading.Tasks;
using NLog;

namespace RALDATIA.Agent.Services.Integrations;

/// <summary>
/// Log-in to the external ASIP system at the address the caller gives, with the person's last name
/// and identity card number.
/// </summary>
public class AsipHelper
{
    private static readonly HttpClient HttpClient = new();
    private readonly Logger _logger = LogManager.GetCurrentClassLogger();

    /// <summary>
    /// A refused log-in or an unreachable ASIP gives Success false with the reason in Message.
    /// </summary>
    public async Task<AsipLoginResultDto> Login(string url, string lastName, string idCard, CancellationToken cancellationToken)
    {
        try
        {
            using var response = await HttpClient.PostAsJsonAsync(url, new { lastName, idCard }, cancellationToken);
            if (!response.IsSuccessStatusCode)
            {
                return new AsipLoginResultDto { Success = false, Message = $"ASIP answered {(int)response.StatusCode} {response.ReasonPhrase}" };
            }

            var result = await response.Content.ReadFromJsonAsync<AsipLoginResultDto>(cancellationToken) ?? new AsipLoginResultDto();
            result.Success = true;
            return result;
        }
        catch (Exception e) when (e is HttpRequestException or TaskCanceledException or System.Text.Json.JsonException)
        {
            _logger.Error(e, "ASIP login failed. Message: " + e.Message);
            return new AsipLoginResultDto { Success = false, Message = e.Message };
        }
    }
}

public class AsipLoginRequestDto
{
    /// <summary>
    /// Address of the ASIP log-in endpoint.
    /// </summary>
    public string Url { get; set; }

    public string LastName { get; set; }

    public string IdCard { get; set; }
}

public class AsipLoginResultDto
{
    public bool Success { get; set; }

    public string Token { get; set; }

    public string Message { get; set; }
}
