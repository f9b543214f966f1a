using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using NLog;

namespace RALDATIA.Agent.Extensions;

public static class HubConnectionExtensions
{
    public static async Task<bool> StartWithRetryAsync(this HubConnection connection, CancellationToken token)
    {
        while (true)
        {
            try
            {
                await connection.StartAsync(token);
                Debug.Assert(connection.State == HubConnectionState.Connected, "connection.State == HubConnectionState.Connected");
                return true;
            }
            catch when (token.IsCancellationRequested)
            {
                return false;
            }
            catch (Exception e)
            {
                var logger = LogManager.GetCurrentClassLogger();
                logger.Error(e, "Failed to connect. Message: " + e.Message);
                Debug.Assert(connection.State == HubConnectionState.Disconnected, "connection.State == HubConnectionState.Disconnected");
                await Task.Delay(5000);
            }
        }
    }
}
