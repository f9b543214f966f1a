using System.Threading.Tasks;

namespace RALDATIA.Agent.SignalR
{
    /// <summary>
    /// SignalR client interface for real-time barcode scanner events.
    /// </summary>
    public interface IBarcodeScannersClient
    {
        /// <summary>
        /// Called when a barcode has been scanned by a barcode scanner.
        /// </summary>
        Task BarcodeScanned(string instanceName, string barcode);
    }
}
