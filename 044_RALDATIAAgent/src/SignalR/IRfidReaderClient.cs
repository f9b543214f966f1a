namespace RALDATIA.Agent.SignalR
{
    /// <summary>
    /// SignalR client interface for real-time RFID reader events.
    /// </summary>
    public interface IRfidReaderClient
    {
        /// <summary>
        /// Called when an RFID tag has been read by an RFID reader.
        /// </summary>
        System.Threading.Tasks.Task CodeRead(string instanceName, string code);
    }
}
