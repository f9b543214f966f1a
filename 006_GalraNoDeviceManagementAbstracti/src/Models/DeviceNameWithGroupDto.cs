/*
 * Device name with group and company. The three-argument constructor sets only Id, Name and
 * GroupName, leaving GroupId null and CompanyId as Guid.Empty.
 */
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DeviceNameWithGroupDto
{
    /// <summary>
    /// The parameterless constructor allows creation through property setters alone.
    /// </summary>
    public DeviceNameWithGroupDto()
    {
    }

    public DeviceNameWithGroupDto(Guid id, string name, string groupName)
    {
        Id = id;
        Name = name;
        GroupName = groupName;
    }

    public Guid Id { get; set; }
    public string Name { get; set; }
    public Guid? GroupId { get; set; }
    public string GroupName { get; set; }
    public Guid CompanyId { get; set; }
}
