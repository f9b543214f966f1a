/*
 * A SharePoint site with its string id, name, display name and description.
 */
using System;

namespace GalraNo.FileStorage.Abstractions.Models.Sharepoint
{
    public sealed class SharepointSiteDto
    {
        public String Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Description { get; set; }
    }
}
