namespace Calrefen.ID
{
    /// <summary>
    /// Field type contains type of the value. Invoked event or executed callback can contain specific fields.
    /// </summary>
    public enum FieldType
    {
        /// <summary>
        /// construct of <see cref="FieldType.VIZ"/>. VIZ is the OCR Field type of the values read from ICAO standard conform ID cards
        /// </summary>
        OCR = 1,

        /// <summary>
        /// requested field type is unknown -> Failure
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// identical to <see cref="FieldType.OCR"/>. VIZ is the OCR Field type of the values read from ICAO standard conform ID cards
        /// </summary>
        VIZ = 1,

        /// <summary>
        /// represents the mrz fields, this fields are all identical to the fields, that are read by the <see cref="DeviceControl.Perform"/> call with the parameter <see cref="PerformType.MRZ"/>
        /// </summary>
        MRZ = 2,

        /// <summary>
        /// represents the barcode fields, this fields are all identical to the fields, that are read by the <see cref="DeviceControl.Perform"/> call with the parameter <see cref="PerformType.BC"/>
        /// </summary>
        BC = 3,

        /// <summary>
        /// represents the image meta data fields, this fields are all identical to the fields, that are listed in the <see cref="DeviceControl.Perform"/> call with the parameter <see cref="PerformType.Image"/>, accessable image, see <see cref="FieldType.IMAGE"/>
        /// </summary>
        IMAGE = 4,

        /// <summary>
        /// represents the generic fields, this fields are all identical to the fields, that are listed in the <see cref="DeviceControl.Perform"/> call with the parameter <see cref="PerformType.Generic"/>
        /// </summary>
        GENERIC = 5,

        /// <summary>
        /// represents the document fields, this fields are all identical to the fields, that are listed in the <see cref="DeviceControl.Perform"/> call with the parameter <see cref="PerformType.DOC"/>
        /// </summary>
        DOC = 6,

        /// <summary>
        /// represents the info fields, this fields are all identical to the fields, that are listed in the <see cref="DeviceControl.Perform"/> call with the parameter <see cref="PerformType.Info"/>
        /// </summary>
        INFO = 7,

        /// <summary>
        /// represents the chip fields, this fields are all identical to the fields, that are listed in the <see cref="DeviceControl.Perform"/> call with the parameter <see cref="PerformType.Chip"/>
        /// </summary>
        CHIP = 8,

        /// <summary>
        /// represents the image chill fields, this fields are all identical to the fields, that are listed in the <see cref="DeviceControl.Perform"/> call with the parameter <see cref="PerformType.ChipImage"/>. This images are accessable via image CHIPIMAGE, see <see cref="FieldType.CHIPIMAGE"/>
        /// </summary>
        CHIPIMAGE = 9,

        /// <summary>
        /// represents the barcode image fields, this fields are all identical to the fields, that are listed in the <see cref="DeviceControl.Perform"/> call with the parameter <see cref="PerformType.BCImage"/>. This images are accessable via image <see cref="FieldType.BCIMAGE"/>
        /// </summary>
        BCIMAGE = 10,
    }
}
