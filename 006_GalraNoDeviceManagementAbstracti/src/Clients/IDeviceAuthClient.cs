/*
 * Looks up one device's auth info by its Guid; this call takes no cancellation token.
 */
using System;
using System.Threading.Tasks;
using GalraNo.DeviceManagement.Abstractions.Models;

// ReSharper disable once CheckNamespace
namespace GalraNo.DeviceManagement.Abstractions.Clients
{
    public interface IDeviceAuthClient
    {
        Task<DeviceAuthInfoDto> FindDeviceAuthInfo(Guid deviceId);
    }
}
