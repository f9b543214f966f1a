/*
 * Result of scheduling a replay: the delay, the UTC run time, and the plate and device resolved
 * when scheduling.
 */
namespace RALDATIA.Plugin.Parking;

public class ScheduledLicensePlateReplayDto
{
    public int DelaySeconds { get; set; }

    public DateTime ProcessAtUtc { get; set; }

    public string LicensePlate { get; set; }

    public string DeviceHardwareName { get; set; }
}
