/*
 * Key names for file properties, each equal to its own identifier through nameof, so Width is the
 * string "Width".
 */
namespace GalraNo.FileStorage.Abstractions;

public static class FilePropertiesKeys
{
    public const string Width = nameof(Width);
    public const string Height = nameof(Height);
    public const string Duration = nameof(Duration);
    public const string ExternalId = nameof(ExternalId);
}
