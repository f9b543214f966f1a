/*
 * Preview download link with the time the preview was updated, which is required here.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DevicePreviewDto
{
    public string PreviewImageDownloadUrl { get; set; }
    public DateTime PreviewImageUpdated { get; set; }
}
