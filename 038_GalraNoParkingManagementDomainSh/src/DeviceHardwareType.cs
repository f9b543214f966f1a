namespace GalraNo.ParkingManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Explicit numbers keep stored device kinds stable; append new hardware types instead of
    /// inserting.
    /// </summary>
    public enum DeviceHardwareType
    {
        LicensePlateRecognition = 0,

        QrScanner = 1,

        Barrier = 2
    }
}
