/*
 * Adds no settings beyond the inherited license plate recognition options.
 */
using RALDATIA.Devices.Common.Devices;

namespace RALDATIA.LicensePlateRecognition.Emulator
{
	public class Options : LicensePlateRecognitionOptions
	{
	}
}
