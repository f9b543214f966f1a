/*
 * A SharePoint drive entry with its string id and name.
 */
using System;

namespace GalraNo.FileStorage.Abstractions.Models.Sharepoint
{
    public sealed class DriveDto
    {
        public String Id { get; set; }
        public string Name { get; set; }
    }
}
