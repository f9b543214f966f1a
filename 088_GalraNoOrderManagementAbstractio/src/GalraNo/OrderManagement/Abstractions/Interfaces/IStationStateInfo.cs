/*
 * Contract for station views that expose an enabled flag and an optional device id, so code can
 * read both without knowing the concrete type.
 */
using System;
using GalraNo.OrderManagement.Abstractions.Models;

namespace GalraNo.OrderManagement.Abstractions.Interfaces
{
    public interface IStationStateInfo
    {
        bool Enabled { get; set; }
        Guid? DeviceId { get; set; }
    }
}
