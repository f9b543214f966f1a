/*
 * Optional lower and upper distance bounds for proximity processing.
 */
namespace RALDATIA.Devices.Shared
{
    public class ProximityProcessingOptions
    {
        public double? DistanceMin { get; set; }
        public double? DistanceMax { get; set; }
    }
}
