namespace GalraNo.DeviceManagement.Domain.Shared.Enums
{
    /// <summary>
    /// Device hardware supported.
    /// </summary>
    public enum HardwareType
          {
        /// <summary>
        /// Device with HardwareType value 0 represent a Printer hardware.
        /// </summary>
        Printer = 0,

        /// <summary>
        /// Device with HardwareType value 1 represent a Barcode Scanner hardware.
        /// </summary>
        BarcodeScanner = 1,
        /// <summary>
        /// Values are explicit and contiguous from 0, so new hardware kinds should take the next
        /// free number rather than reuse one.
        /// </summary>
        ProximitySensor = 2,
        Phone = 3,
        RfidReader = 4,
        Speaker = 5,
        Monitor = 6,
        Camera = 7,
        Lock = 8,
        Led = 9,
        PaymentTerminal = 10,
        InputOutput = 11,
        CardDispenser = 12,
        DocumentScanner = 13,
        CardCollector = 14,
        LicensePlateRecognition = 15,
        LedDisplay = 16,
        WeighingTerminal = 17,
        /// <summary>
        /// Any new member goes after this one to keep the existing numbers.
        /// </summary>
        ErrorDevice = 18,

    }
}
