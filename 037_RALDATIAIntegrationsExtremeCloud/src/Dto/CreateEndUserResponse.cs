/*
 * Holds the JSON body returned when an end user is created; the manager reads only UserName and
 * Password from it to build a voucher.
 */
using System.Text.Json.Serialization;

namespace RALDATIA.Integrations.ExtremeCloudIq.Dto;

public class CreateEndUserResponse
{
    public long Id { get; set; }

    public long OrgId { get; set; }

    public string Name { get; set; } = "";

    public string Description { get; set; } = "";

    /// <summary>
    /// The attributes pin the snake_case names in the response; properties without one are matched
    /// by whatever naming the serializer options apply.
    /// </summary>
    [JsonPropertyName("email_address")]
    public string EmailAddress { get; set; } = "";

    public string PhoneNumber { get; set; } = "";

    [JsonPropertyName("user_group_id")]
    public long UserGroupId { get; set; }

    public string Password { get; set; } = "";

    [JsonPropertyName("expired_time")]
    public long ExpiredTime { get; set; }

    [JsonPropertyName("user_name")]
    public string UserName { get; set; } = "";

    public string Organization { get; set; } = "";

    public string VisitPurpose { get; set; } = "";

    public string EmailPasswordDelivery { get; set; } = "";

    public string SmsPasswordDelivery { get; set; } = "";

    [JsonPropertyName("user_group_name")]
    public string UserGroupName { get; set; } = "";

    [JsonPropertyName("approval_type")]
    public string ApprovalType { get; set; } = "";
}
