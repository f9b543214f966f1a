/*
 * Content model that also exposes preview and thumbnail URLs.
 */
namespace GalraNo.Common.Models.Interfaces
{
    public interface IContentModelWithUrls : IContentModel
    {
        string ContentPreviewUrl { get; set; }

        string ContentThumbnailUrl { get; set; }
    }
}
