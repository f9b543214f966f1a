/*
 * Relays a string from any connected caller to every client of the hub and logs at most the first
 * 100 characters of it.
 */
#nullable enable
using System;
using RALDATIA.Agent.SignalR.Clients;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

namespace RALDATIA.Agent.SignalR
{
    public class BusHub : Hub<IBusClient>
    {
        private readonly ILogger<BusHub> _logger;

        public BusHub(ILogger<BusHub> logger)
        {
            _logger = logger;
        }

        public void BroadcastMessage(string message)
        {
            // For a 250-character message, the slice logs only characters 0 to 99.
            _logger.LogInformation("Broadcast message: {message}", message[..Math.Min(100, message.Length)]);
            Clients.All.BroadcastMessage(message);
        }
    }
}
