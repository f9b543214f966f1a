#nullable enable
using RALDATIA.Agent.SignalR.Clients;
using Microsoft.AspNetCore.SignalR;

namespace RALDATIA.Agent.SignalR
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class BarcodeScannersHub : Hub<IBarcodeScannersClient>
    {
    }
}
