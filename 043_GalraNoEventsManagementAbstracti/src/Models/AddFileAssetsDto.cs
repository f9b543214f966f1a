/*
 * Wraps an array of AddFileAssetDto items so several file assets travel in one body.
 */
namespace GalraNo.EventsManagement.Abstractions.Models;

public class AddFileAssetsDto
{
    public AddFileAssetDto[] FileAssets { get; set; }
}
