/*
 * XML setting: seconds a recognised plate stays in LastLicensePlate, default 30.
 */
using System.Xml.Serialization;

namespace RALDATIA.Devices.Common.Devices
{
    public class LicensePlateRecognitionOptions
    {
        [XmlAttribute] public int ScannedLicensePlateTimeout { get; set; } = 30;
    }
}
