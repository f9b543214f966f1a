/*
 * File resource as returned by GetFile. It holds metadata, content and part lengths, and download,
 * preview and thumbnail URLs. It also has creator and dates, upload parts, string properties, and
 * link, share and sync fields, and it meets IModelWithId through Id.
 */
using System;
using System.Collections.Generic;
using GalraNo.Common.Models.Interfaces;

namespace GalraNo.FileStorage.Abstractions.Models;

public class FileDto : IModelWithId
{
    public Guid Id { get; set; }
    public Guid? FolderId { get; set; }
    public string Name { get; set; }
    public string ContentType { get; set; }
    public long ContentLength { get; set; }
    public long PartLength { get; set; }
    public string DownloadUrl { get; set; }
    public string PreviewUrl { get; set; }
    public string ThumbnailUrl { get; set; }
    public Guid CreatedBy { get; set; }
    public string CreatedByUserName { get; set; }
    public DateTime CreatedDate { get; set; }
    public DateTime ModifiedDate { get; set; }
    /// <summary>
    /// Each part gives Start and End positions with a checksum, as FilePartDto defines.
    /// </summary>
    public IEnumerable<FilePartDto> Parts { get; set; }
    public IDictionary<string, string> Properties { get; set; }
    public bool IsLink { get; set; }
    public bool IsShared { get; set; }
    public DateTime? LastSyncTimestamp { get; set; }
    public DateTime? DeletedFromGallery { get; set; }
}
