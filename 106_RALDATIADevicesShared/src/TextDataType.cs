namespace RALDATIA.Devices.Shared
{
    /// <summary>
    /// How a printed text line is to be printed.
    /// </summary>
    public enum TextDataType
    {
        PrintableString = 0,
        BarCode = 1,
        QrCode = 2
    }
}
