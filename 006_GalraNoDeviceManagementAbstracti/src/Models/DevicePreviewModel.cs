/*
 * Preview image identifier with an optional update time, unlike DevicePreviewDto where it is
 * required.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DevicePreviewModel
{
    public Guid PreviewImageId { get; set; }

    public DateTime? PreviewImageUpdated { get; set; }
}
