/*
 * A named package with an identifier and its latest release as a PackageReleaseDto.
 */
using GalraNo.Common.Models.Interfaces;
using System;

namespace GalraNo.DeviceManagement.Abstractions.Models;

public class DevicePackageDto : IModelWithId
{
    public Guid Id { get; set; }
    public string PackageName { get; set; }
    public PackageReleaseDto LatestPackageRelease { get; set; }
}
