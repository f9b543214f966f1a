/*
 * Empty typed hub that carries RFID read broadcasts to clients.
 */
using RALDATIA.Agent.SignalR.Clients;
using Microsoft.AspNetCore.SignalR;

namespace RALDATIA.Agent.SignalR;

public class RfidReaderHub : Hub<IRfidReaderClient>
{
}
