/*
 * Request body for the login call, serialized with lowercase username and password keys and set
 * once through the constructor.
 */
using System.Text.Json.Serialization;

namespace RALDATIA.Integrations.ExtremeCloudIq.Dto;

public class GetTokenRequest
{
    public GetTokenRequest(string userName, string password)
    {
        UserName = userName;
        Password = password;
    }

    [JsonPropertyName("username")]
    public string UserName { get; }

    [JsonPropertyName("password")]
    public string Password { get; }
}
