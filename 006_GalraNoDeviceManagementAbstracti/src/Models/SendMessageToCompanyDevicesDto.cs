/*
 * A method name with untyped parameters, addressed to the devices of one company.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models
{
    public class SendMessageToCompanyDevicesDto
    {
        public Guid CompanyId { get; set; }

        public string Method { get; set; }

        public object[] Parameters { get; set; }
    }
}
