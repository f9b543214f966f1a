/*
 * Declares the Siport SignalR client calls; only PreProvisionEventVisitor returns a task with a
 * result, and the others return void.
 */
using System.Threading.Tasks;

namespace GalraNo.EventsManagement.Abstractions.Siport
{
    public interface ISiportSignalRClient
    {
        Task<PreProvisionEventVisitorResult> PreProvisionEventVisitor();

        void AssignParking();

        void CheckInVisitor();

        void DeprovisionEventVisitor();
    }
}
