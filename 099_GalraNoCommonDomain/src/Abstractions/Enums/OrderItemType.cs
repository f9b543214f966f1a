namespace GalraNo.Common.Domain.Abstractions.Enums;

/// <summary>
/// Single member, zero, also the default.
/// </summary>
public enum OrderItemType
{
    PlaylistItem = 0,
}
