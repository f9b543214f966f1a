/*
 * Pairs a file id with its FileAssetType, describing one file asset to attach.
 */
using GalraNo.EventsManagement.Domain.Shared.Enums;

namespace GalraNo.EventsManagement.Abstractions.Models;

public class AddFileAssetDto
{
    public Guid FileId { get; set; }
    public FileAssetType Type { get; set; }
}
