using System;
using System.IO.Pipes;
using NLog;

namespace RALDATIA.Agent.Shared.NamedPipe
{
    /// <summary>
    /// Sends one object to a <see cref="NamedPipeServer"/> on this machine.
    /// </summary>
    public static class NamedPipeClient
    {
        private static readonly Logger _logger = LogManager.GetCurrentClassLogger();
        private const int ConnectTimeoutMs = 1000;

        /// <summary>
        /// Returns false when no server listens on the pipe or the write fails.
        /// </summary>
        public static bool SendData(string pipeName, object data)
        {
            try
            {
                using var client = new NamedPipeClientStream(".", pipeName, PipeDirection.Out);
                client.Connect(ConnectTimeoutMs);
                NamedPipeMessage.Write(client, data);
                return true;
            }
            catch (Exception e)
            {
                _logger.Warn($"Send to pipe '{pipeName}' failed. Message: {e.Message}");
                return false;
            }
        }
    }
}
