/*
 * Runtime facts about a device: its clock and time zone, operating system, IP address, player,
 * render and watcher versions, display width and height, and whether reboot and player restart are
 * available.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceInfoDto
{
    public Guid DeviceId { get; set; }

    public DateTime DateTime { get; set; }

    public string TimeZone { get; set; }

    public string OperationSystem { get; set; }

    public string IPAddress { get; set; }

    public string PlayerVersion { get; set; }

    public string RenderVersion { get; set; }

    public string WatcherVersion { get; set; }

    public int DisplayWidth { get; set; }

    public int DisplayHeight { get; set; }

    public bool RebootAvailable { get; set; }

    public bool RestartPlayerAvailable { get; set; }
}
