/*
 * Tracks which clients are connected to the recognition hub and stops the recognition service once
 * the last client disconnects.
 */
using System.Collections.Concurrent;
using RALDATIA.Agent.Services.Interfaces;
using RALDATIA.Agent.SignalR.Clients;
using Microsoft.AspNetCore.SignalR;

namespace RALDATIA.Agent.SignalR;

public class RecognitionHub : Hub<IRecognitionClient>
{
    private readonly IRecognitionService _recognitionService;
    /// <summary>
    /// This is static because hub instances are short-lived; only the keys, which are connection
    /// ids, matter here.
    /// </summary>
    internal static ConcurrentDictionary<string, object> Users = new ();

    public RecognitionHub(IRecognitionService recognitionService)
    {
        _recognitionService = recognitionService;
    }

    public override async Task OnConnectedAsync()
    {
        var cnnId = Context.ConnectionId;
        if (Users.Keys.All(x => x != cnnId))
        {
            Users.TryAdd(cnnId, new object());
        }
        await base.OnConnectedAsync();
    }

    public override async Task OnDisconnectedAsync(Exception exception)
    {
        var id = Context.ConnectionId;
        Users.TryRemove(id, out _);

        // An empty set means no client is left to receive results, so recognition stops.
        if (!Users.Any())
        {
            _recognitionService.Stop();
        }
        await base.OnDisconnectedAsync(exception);
    }
}
