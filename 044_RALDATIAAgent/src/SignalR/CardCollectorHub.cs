/*
 * Empty SignalR hub typed to ICardCollectorSignalRClient, exposing no server methods.
 */
using RALDATIA.Agent.SignalR.Clients;
using Microsoft.AspNetCore.SignalR;

namespace RALDATIA.Agent.SignalR;

public class CardCollectorHub : Hub<ICardCollectorSignalRClient>
{
    
}
