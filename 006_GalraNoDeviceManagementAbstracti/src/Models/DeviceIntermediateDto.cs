/*
 * A sealed DeviceDto that also carries an optional license identifier.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public sealed class DeviceIntermediateDto : DeviceDto
{
    public Guid? LicenseId { get; set; }
}
