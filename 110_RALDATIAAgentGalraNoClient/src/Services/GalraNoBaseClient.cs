/*
 * Base class that owns one GalraNoClient built from the given URL, provider and failed-request
 * service, and forwards that client's callback to DeviceNotActivated. Dispose disposes the client.
 */
using System;
using RALDATIA.Agent.GalraNoClient.Interfaces;
using RALDATIA.Agent.Shared.Interfaces;

namespace RALDATIA.Agent.GalraNoClient.Services
{
    /// <summary>
    /// GalraNo API Client
    /// </summary>
    public class GalraNoBaseClient : IDisposable
    {
        public GalraNoBaseClient(string baseUrl, ICommunicationDataProvider communicationDataProvider, IFailedRequestsService failedRequestsService)
        {
            // The lambda reads DeviceNotActivated when it runs, so the action can be assigned or
            // replaced after construction.
            GalraNoClient = new GalraNoClient(baseUrl, communicationDataProvider, failedRequestsService, () => { DeviceNotActivated?.Invoke(); });
        }

        public Action DeviceNotActivated { get; set; }

        public GalraNoClient GalraNoClient { get;  }

        public void Dispose()
        {
            GalraNoClient.Dispose();
        }
    }
}
