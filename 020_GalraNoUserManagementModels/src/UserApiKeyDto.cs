using System;

namespace GalraNo.UserManagement.Models;

/// <summary>
/// API key string together with its record's Guid Id.
/// </summary>
public class UserApiKeyDto
{
    public Guid Id { get; set; }
    public string ApiKey { get; set; }
}
