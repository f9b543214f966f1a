/*
 * Lists two access methods, plate recognition and QR code, as 0 and 1.
 */
namespace GalraNo.ParkingManagement.Domain.Shared.Enums
{
    public enum AccessMethod
    {
        LicensePlateRecognition = 0,

        QrCode = 1
    }
}
