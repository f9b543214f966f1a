/*
 * An immutable event payload naming a downloaded preview by content type and content id, with the
 * original content id carried separately.
 */
using GalraNo.Common.Domain.Enums;

namespace RALDATIA.Agent.GalraNoClient.Services.Interfaces

{
    public class ContentPreviewDownloadedEventArgs : EventArgs

    {
        public ContentPreviewDownloadedEventArgs(ContentType contentType, Guid contentId, Guid originalContentId)

        {
            ContentId = contentId;
            OriginalContentId = originalContentId;
            ContentType = contentType;
        }

        public ContentType ContentType { get; }

        public Guid ContentId { get; }
        public Guid OriginalContentId { get; }
    }
}
