/*
 * Lists four code kinds with explicit values 0 to 3.
 */
namespace GalraNo.EventsManagement.Abstractions.Enums
{
    public enum CodeType
    {
        ExternalId = 0,
        Pin = 1,
        Qr = 2,
        CardId = 3,
    }
}
