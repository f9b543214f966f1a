/*
 * Describes one user session by client type, authentication method, IP address, user agent, and
 * creation, last-use and expiry times, and says whether it is the current session. It implements
 * IModelWithId through Id.
 */
using GalraNo.Common.Models.Interfaces;
using GalraNo.UserManagement.Domain.Shared.Enums;

namespace GalraNo.UserManagement.Models;

public sealed class UserSessionDto : IModelWithId
{
    public Guid Id { get; set; }

    public ClientType ClientType { get; set; }

    public AuthMethod AuthMethod { get; set; }

    public string IpAddress { get; set; }

    public string UserAgent { get; set; }

    public DateTime CreatedAt { get; set; }

    public DateTime LastUsedAt { get; set; }

    public DateTime ExpiresAt { get; set; }

    public bool IsCurrent { get; set; }
}
