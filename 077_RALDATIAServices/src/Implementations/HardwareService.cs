/*
 * Keeps local devices in step with the platform. UpdateDeviceHardware pulls the platform hardware
 * list and writes it out as the local devices configuration file. StartDeviceManagerService loads
 * devices, adds detected monitors when none are configured, starts device checks, and only then
 * raises DevicesLoaded, which WaitForDevicesLoaded polls. GetResetDeviceMonitors pairs the
 * monitors connected now with the platform's monitor records and builds fresh, uniquely named
 * entries for unmatched ones. Failures to fetch platform hardware are logged and returned as null
 * rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RALDATIA.Agent.Shared.Interfaces;
using RALDATIA.Common.Extensions;
using RALDATIA.Devices.Common.Configuration;
using RALDATIA.Devices.Common.Devices;
using RALDATIA.Devices.Domain;
using RALDATIA.Devices.Shared;
using RALDATIA.Devices.Shared.Interfaces;
using RALDATIA.Monitors.Generic;
using GalraNo.Common.Extensions;
using GalraNo.DeviceManagement.Abstractions.Models;
using NLog;

namespace RALDATIA.Services.Implementations
{
    public class HardwareService : IHardwareService
    {
        private readonly IDeviceManagementClient _client;
        private readonly IDeviceFactory _deviceFactory;
        private readonly IDeviceManager _deviceManager;
        
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        
        public HardwareService(IDeviceFactory deviceFactory, IDeviceManagementClient client, IDeviceManager deviceManager)
        {
            _deviceFactory = deviceFactory;
            _client = client;
            _deviceManager = deviceManager;
        }

        /// <summary>
        /// Set to true only after StartDeviceManagerService completes; nothing here sets it back to
        /// false, including a restart.
        /// </summary>
        public bool DevicesLoaded { get; private set; }

        /// <summary>
        /// Returns null when the platform call throws or returns no list; otherwise returns
        /// whatever WriteConfiguration reports for writing the devices file.
        /// </summary>
        public async Task<bool?> UpdateDeviceHardware()
        {
            _logger.Trace("Get online configuration");

            DeviceHardwareDto[] hardware;
            
            try
            {                             
                hardware = await _client.GetDeviceHardware();
            }
            catch (Exception e)
            {
                _logger.Error("Get online hardware configuration error. Message: " + e.Message);               
                return null;
            }
            
            if (hardware == null)
            {
                _logger.Error($"Get online hardware configuration error. No hardware returned.");               
                return null;
            }

            // Each platform record becomes a device configuration whose Type is the full name of
            // the class the factory maps its HardwareId to.
            var configuration = new Configuration
            {
                Devices = hardware.Select(d =>
            {
                System.Xml.Linq.XElement xElement = null;
                // An empty config leaves Options null. Malformed XML is logged and the device is
                // still written with null Options, so one bad config does not drop the device.
                if (!string.IsNullOrEmpty(d.Config))
                {
                    try
                    {
                        xElement = System.Xml.Linq.XElement.Parse(d.Config);
                    }
                    catch (System.Xml.XmlException e)
                    {
                        _logger.Error($"Error parse device '{d.Name}' configuration: {e.Message}");
                    }
                }
                
                return new DeviceConfiguration
                {
                    Id = d.Id,
                    Type = _deviceFactory.GetDeviceTypeById(d.HardwareId).GetTypeFullName(),
                    InstanceName = d.Name,
                    Options = xElement
                };
            }).ToList()
            };

            return ConfigurationReader.WriteConfiguration(DeviceManager.GetDevicesFilePath(), configuration);
        }
        
        /// <summary>
        /// Order matters: the default-monitor check reads the loaded device list, and DevicesLoaded
        /// is raised last so waiters only proceed once checking has started.
        /// </summary>
        public async Task StartDeviceManagerService()
        {
            await _deviceManager.LoadDevices();
            await CheckAndAddDefaultMonitors();
            _deviceManager.StartCheckingDevices();
            DevicesLoaded = true;
        }
        
        /// <summary>
        /// Unloads first so the reload starts from an empty device list.
        /// </summary>
        public async Task ReStartDeviceManagerService()
        {
            await _deviceManager.UnloadDevices();
            await StartDeviceManagerService();
        }

        /// <summary>
        /// Polls every 50 ms and checks the timeout only after each delay. With a timeout of 30 it
        /// gives up a little over 30 seconds after starting, and a timeout of 0 gives one 50 ms
        /// wait. If the flag is already set, it returns true at once.
        /// </summary>
        public async Task<bool> WaitForDevicesLoaded(int timeoutSeconds)
        {
            var start = DateTime.UtcNow;
            while (!DevicesLoaded)
            {
                await Task.Delay(50);
                if ((DateTime.UtcNow - start).TotalSeconds > timeoutSeconds)
                {
                    return false;
                }
            }

            return true;
        }

        public async Task<DeviceHardwareDto[]> GetResetDeviceMonitors()
        {
            DeviceHardwareDto[] platformHardware;
            
            _logger.Trace("Get online device hardware.");
            try
            {
                platformHardware = await _client.GetDeviceHardware();
            }
            catch (Exception e)
            {
                _logger.Error("Get online device hardware error. Message: " + e.Message);
                return null;
            }
            if (platformHardware == null)
            {
                _logger.Error("Get online device hardware error. No hardware returned.");
                return null;
            }

            // Platform records with this id are treated as monitors.
            var monitorHardwareId = _deviceFactory.GetDeviceIdByType(typeof(GenericMonitor));
            
            // Platform monitor records whose config cannot be parsed into monitor options are
            // dropped and take no part in matching.
            var platformMonitors = platformHardware
                .Where(x => x.HardwareId == monitorHardwareId)
                .Select(x => new
                {
                    Monitor = x,
                    Options = GenericMonitor.TryParseOptions(x.Config, out var res) ? res : null
                })
                .Where(x => x.Options != null)
                .ToArray();

            _logger.Trace("Get actual monitors.");
            // Monitors without a device instance id are skipped because they cannot be matched to
            // a platform record.
            var actualMonitors = (await MonitorManager.EnumerateMonitorsAsync(false))
                .Where(x => !string.IsNullOrEmpty(x.DeviceInstanceId))
                .ToArray();            

            var result = new List<DeviceHardwareDto>();
            foreach (var actualMonitor in actualMonitors)
            {
                // Matching is by device instance id, ignoring case, and the first matching
                // platform record wins.
                var platformMonitor = platformMonitors
                    .FirstOrDefault(x => x.Options?.DeviceInstanceId != null && x.Options.DeviceInstanceId.Equals(actualMonitor.DeviceInstanceId, StringComparison.InvariantCultureIgnoreCase));
                // Unmatched monitors get a new record named after their description; it has no Id
                // set here.
                if (platformMonitor == null)
                {
                    result.Add(new DeviceHardwareDto
                    {
                        HardwareId = monitorHardwareId,
                        Name = actualMonitor.Description,
                        Config = GenericMonitor.GetOptionsWithNameAsString(actualMonitor.Description, actualMonitor.DeviceInstanceId)
                    });
                }
                else
                {
                    // A matched monitor keeps the platform record unchanged, including its Id and
                    // name.
                    result.Add(platformMonitor.Monitor);
                }
            }
            
            // Renames new entries in place so their names clash neither with other new entries nor
            // with any platform hardware name. Example: two new "Dell" monitors and no platform
            // "Dell": the first clashes with the second and becomes "Dell 1", then the second no
            // longer clashes and stays "Dell".
            var newItems = result.Where(x => x.Id == Guid.Empty).ToArray();
            foreach (var newItem in newItems)
            {
                newItem.Name = CheckAndAddIndex(newItem.Name, 
                    x => newItems.Any(dh => dh.Name == x && dh != newItem) || platformHardware.Any(dh => dh.Name == x && dh != newItem));                
            }
            
            return result.ToArray();
        }

        /// <summary>
        /// Only runs when no loaded device is a monitor. It then clears autodetected monitor
        /// entries and adds one generic monitor per monitor found.
        /// </summary>
        private async Task CheckAndAddDefaultMonitors()
        {
            if (_deviceManager.Devices.All(d => d.FunctionalClass != DeviceFunctionalClass.Monitor))
            {
                _deviceManager.RemoveAllAutodetectedDevice(i => i.FunctionalClass == DeviceFunctionalClass.Monitor);
                var monitors = GenericMonitor.EnumerateMonitors();
                // Counts devices per description so that repeats get numbered names. Example:
                // three monitors all described as "X" give "X", then "X 1" (count 1), then "X 2"
                // (count 2).
                var monitorIndextor = new Dictionary<string, int>();
                foreach (var monitor in monitors)
                {
                    var monitorInstanceName = monitor.Description;
                    if (monitorIndextor.TryGetValue(monitor.Description, out var index))
                    {
                        monitorInstanceName = GetNameWithIndex(monitor.Description, index);
                    }
                    else
                    {
                        monitorIndextor[monitor.Description] = 0;
                    }

                    var deviceConfiguration = new DeviceConfiguration
                    {
                        Id = Guid.NewGuid(),
                        Type = typeof(GenericMonitor).GetTypeFullName(),
                        InstanceName = monitorInstanceName,
                        Options = GenericMonitor.GetOptionsWithName(monitor.Description, monitor.DeviceInstanceId)
                    };

                    var device = await _deviceManager.AddAutodetectedDevice(deviceConfiguration);
                    _deviceManager.AddDevice(device);

                    monitorIndextor[monitor.Description]++;
                }
            }
        }
        
        /// <summary>
        /// Returns the name unchanged if it is free. Otherwise it tries "name 1", "name 2" and so
        /// on, always built from the original name, and returns the first one the predicate
        /// accepts.
        /// </summary>
        private static string CheckAndAddIndex(string name, Predicate<string> alreadyExists)
        {
            if (!alreadyExists.Invoke(name)) return name;

            var index = 1;
            var originalName = name;
            do
            {
                name = GetNameWithIndex(originalName, index++);
            } while (alreadyExists.Invoke(name));

            return name;
        }
        
        /// <summary>
        /// Appends the index after a space, e.g. "Monitor" and 2 give "Monitor 2".
        /// </summary>
        private static string GetNameWithIndex(string name, int index)
        {
            return $"{name} {index}";
        }
    }
}
