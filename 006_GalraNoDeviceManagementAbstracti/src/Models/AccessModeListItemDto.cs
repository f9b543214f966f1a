/*
 * List shape of an access mode, with identifier, name and last modification time but no
 * configuration text.
 */
using GalraNo.Common.Models.Interfaces;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class AccessModeListItemDto : IModelWithId
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public DateTime ModifiedDate { get; set; }
}
