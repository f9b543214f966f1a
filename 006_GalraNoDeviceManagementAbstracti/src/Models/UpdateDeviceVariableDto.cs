/*
 * Description plus a string-keyed dictionary of untyped values for a device variable.
 */
using System.Collections.Generic;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class UpdateDeviceVariableDto
    {
        public string Description { get; set; }
        public IDictionary<string, object> Values { get; set; }
    }
}
