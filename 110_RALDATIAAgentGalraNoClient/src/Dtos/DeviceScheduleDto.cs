/*
 * Data shapes for device schedule links: each record ties a device and a group to a schedule, and
 * the wrapper pairs a list with a Total count.
 */
namespace RALDATIA.Agent.GalraNoClient.Dtos;

public class DeviceScheduleDto
{
    public string Id { get; set; }

    public string  ScheduleId { get; set; }

    public string  GroupId { get; set; }

    public string  DeviceId { get; set; }
}

public class DeviceSchedulesDto
{
    public IEnumerable<DeviceScheduleDto> DeviceSchedules { get; set; }
    
    public long Total { get; set; }
}
