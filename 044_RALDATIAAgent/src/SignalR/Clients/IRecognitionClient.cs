using RALDATIA.Agent.Services.Interfaces;

namespace RALDATIA.Agent.SignalR.Clients
{
    /// <summary>
    /// SignalR client interface for real-time face recognition events.
    /// </summary>
    public interface IRecognitionClient
    {
        /// <summary>
        /// Called when a face has been recognized by the recognition service.
        /// </summary>
        System.Threading.Tasks.Task Recognized(RecognitionResult<Person[]> persons);
    }
}
