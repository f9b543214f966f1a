/*
 * Request body for activating a device, where LicenseId may be null.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class ActivateDeviceRequest
{
    public Guid? LicenseId { get; set; }
}
