using System;

namespace RALDATIA.Agent.Shared
{
    public static class Constants
    {
        /// <summary>
        /// The one content id every preview plays under, so previews share files and caches.
        /// </summary>
        public static readonly Guid PreviewContentId = new Guid("00000000-0000-0000-0000-00000000ffff");

        /// <summary>
        /// File types (mime type prefixes) the player shows: images, videos and PowerPoint.
        /// </summary>
        public static readonly string[] PlayerSupportedFileTypes =
        {
            "image/",
            "video/",
            "application/vnd.ms-powerpoint",
            "application/vnd.openxmlformats-officedocument.presentationml.presentation",
        };
    }
}
