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

        Barrier = 2,

        // Names the parking plug-in uses for the same kinds.
        Im = LicensePlateRecognition,
        Scanner = QrScanner
    }
}
