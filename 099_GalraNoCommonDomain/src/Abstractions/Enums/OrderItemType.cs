namespace GalraNo.Common.Domain.Abstractions.Enums;

/// <summary>
/// Single member, zero, also the default.
/// </summary>
public enum OrderItemType
{
    PlaylistItem = 0,

    /// <summary>
    /// Played with no order item of its own (the player passes the parent playlist item id).
    /// </summary>
    None = 1,
}
