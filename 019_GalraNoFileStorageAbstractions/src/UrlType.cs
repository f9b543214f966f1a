/*
 * Kind of URL to request; FillThumbnailUrl, FillPreviewUrl and FillFileUrl each pass one of these
 * values.
 */
namespace GalraNo.FileStorage.Abstractions;

public enum UrlType
{
    File,
    Preview,
    Thumbnail
}
