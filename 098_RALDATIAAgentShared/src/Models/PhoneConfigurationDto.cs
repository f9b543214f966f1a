/*
 * Phone setup: instance name, the communication application to use, and options left untyped as
 * object.
 */
using RALDATIA.Devices.Shared.Enums;

namespace RALDATIA.Agent.Shared.Models;

public class PhoneConfigurationDto
{
    public string InstanceName { get; set; }

    public CommunicationApplication CommunicationApplication { get; set; }

    public object Options { get; set; }
}
