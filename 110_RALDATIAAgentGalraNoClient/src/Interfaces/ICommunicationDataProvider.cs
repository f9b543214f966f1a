/*
 * Exposes the device id, online and connectivity state, and access token, and lets listeners
 * observe changes to them through INotifyPropertyChanged.
 */
using System;
using System.ComponentModel;

namespace RALDATIA.Agent.GalraNoClient.Interfaces
{
    public interface ICommunicationDataProvider : INotifyPropertyChanged
    {
        Guid DeviceId { get; }
        bool IsApplicationOnlineMode { get; }
        bool CanCommunicateToPlatform { get; }
        string AccessToken { get; }
    }
}
