/*
 * Maps a token JSON response by its snake_case field names through System.Text.Json. ExpiresIn is
 * a count of seconds.
 */
using System.Text.Json.Serialization;

namespace RALDATIA.Integrations.Common;

public class TokenDto
{
    [JsonPropertyName("token_type")]
    public string TokenType { get; set; } = null!;

    [JsonPropertyName("access_token")]
    public string AccessToken { get; set; } = null!;

    [JsonPropertyName("refresh_token")]
    public string RefreshToken { get; set; } = null!;

    [JsonPropertyName("expires_in")]
    public int ExpiresIn { get; set; }
}
