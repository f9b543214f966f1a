/*
 * Carries an access mode's identifier, name and configuration text, and exposes the identifier
 * through IModelWithId.
 */
using GalraNo.Common.Models.Interfaces;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class AccessModeDto : IModelWithId
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Config { get; set; }
}
