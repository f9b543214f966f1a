/*
 * Refers to one piece of content by its type and identifier.
 */
using GalraNo.Common.Domain.Enums;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class ContentDto
{
    public ContentType ContentType { get; set; }
    public Guid ContentId { get; set; }
}
