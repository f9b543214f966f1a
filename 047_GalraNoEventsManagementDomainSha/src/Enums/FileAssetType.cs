/*
 * File asset kinds; None gets 0 implicitly, just before the explicit 1.
 */
namespace GalraNo.EventsManagement.Domain.Shared.Enums
{
    public enum FileAssetType
    {
        None,
        VisitorPhoto = 1,
        DocumentScan = 2
    }
}
