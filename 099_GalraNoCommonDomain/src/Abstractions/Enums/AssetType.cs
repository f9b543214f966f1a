/*
 * Asset value kinds: string, date-time, number or file id, numbered 0–3.
 */
namespace GalraNo.Common.Domain.Abstractions.Enums;

public enum AssetType
{
    String = 0,
    DateTime = 1,
    Number = 2,
    FileId = 3
}
