/*
 * Exposes whether the device is sleeping, with property change notification.
 */
using System.ComponentModel;

namespace RALDATIA.Agent.Shared.Interfaces;

public interface IDeviceStatusProvider : INotifyPropertyChanged
{
    bool IsSleeping { get; }
}
