using System;
using System.IO.Pipes;
using System.Threading;
using System.Threading.Tasks;
using NLog;

namespace RALDATIA.Agent.Shared.NamedPipe
{
    /// <summary>
    /// Receives objects sent by <see cref="NamedPipeClient"/> and hands each one to the callback,
    /// one connection at a time, until the token is cancelled or the server is disposed.
    /// </summary>
    public class NamedPipeServer : IDisposable, IAsyncDisposable
    {
        private readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private CancellationTokenSource _cts;
        private Task _listenTask;

        public void Start(string pipeName, Action<object> onData, CancellationToken cancellationToken)
        {
            _cts = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
            _listenTask = Task.Run(() => Listen(pipeName, onData, _cts.Token));
        }

        private async Task Listen(string pipeName, Action<object> onData, CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await using var server = new NamedPipeServerStream(pipeName, PipeDirection.In, 1,
                        PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
                    await server.WaitForConnectionAsync(token);
                    var data = NamedPipeMessage.Read(server);
                    onData(data);
                }
                catch (OperationCanceledException)
                {
                    break;
                }
                catch (Exception e)
                {
                    _logger.Error($"Named pipe '{pipeName}' error. Message: {e.Message}");
                }
            }
        }

        public void Dispose()
        {
            _cts?.Cancel();
        }

        public async ValueTask DisposeAsync()
        {
            _cts?.Cancel();
            if (_listenTask != null)
            {
                await _listenTask;
            }
        }
    }
}
