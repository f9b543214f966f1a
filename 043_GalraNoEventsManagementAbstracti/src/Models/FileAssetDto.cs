/*
 * Read form of a file asset: file id, download URL string, asset type and last modification time,
 * mirroring AddFileAssetDto's two fields plus two more.
 */
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class FileAssetDto
{
    public Guid FileId { get; set; }
    public string DownloadUrl { get; set; }
    public FileAssetType Type { get; set; }
    public DateTime ModifiedDate { get; set; }
}
