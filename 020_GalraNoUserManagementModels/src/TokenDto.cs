/*
 * Token response shaped for System.Text.Json. The core token fields bind to fixed snake_case JSON
 * names such as access_token, for both reading and writing. The MFA challenge fields have no
 * JsonPropertyName, so their names follow the serializer's naming policy, and they are left out of
 * the output when null. A plain token response therefore carries none of the challenge fields.
 */
using System;
using System.Text.Json.Serialization;

namespace GalraNo.UserManagement.Models;

public class TokenDto
{
    [JsonPropertyName("token_type")]
    public string TokenType { get; set; }
    
    [JsonPropertyName("access_token")]
    public string AccessToken { get; set; }
    
    /// <summary>
    /// ExpiresIn and RefreshExpiresIn are non-nullable ints, so they are always written, as 0 when
    /// unset.
    /// </summary>
    [JsonPropertyName("expires_in")]
    public int ExpiresIn { get; set; }
    
    [JsonPropertyName("refresh_token")]
    public string RefreshToken { get; set; }
    
    [JsonPropertyName("refresh_expires_in")]
    public int RefreshExpiresIn { get; set; }
    
    [JsonPropertyName("id_token")]
    public string IdToken { get; set; }

    /// <summary>
    /// With MfaRequired set and the tokens left null, the token fields are still written as null;
    /// only these nullable fields marked WhenWritingNull are omitted.
    /// </summary>
    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public bool? MfaRequired { get; set; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public Guid? ChallengeId { get; set; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public string MaskedEmail { get; set; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public int? ChallengeExpiresIn { get; set; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public int? ResendAfter { get; set; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public bool? DeliveryFailed { get; set; }

    [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
    public bool? CodeSent { get; set; }
}
