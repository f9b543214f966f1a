/*
 * Device options type; adds no settings beyond the inherited recognition options.
 */
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.LicensePlateRecognition.Tattile;

public class Options : LicensePlateRecognitionOptions
{
    
}
