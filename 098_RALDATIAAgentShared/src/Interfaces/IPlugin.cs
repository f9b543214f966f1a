/*
 * Plugin contract: implementers must supply Run and Stop, while Name, Register and ProcessCommand
 * default to null, a no-op and an already completed task.
 */
using System.Threading.Tasks;
using Unity;

namespace RALDATIA.Agent.Shared.Interfaces
{
    public interface IPlugin
    {
        string Name => null;

        void Run();

        void Stop();

        void Register(IUnityContainer container) { }
        Task ProcessCommand(string command, string data)
        {
            return Task.CompletedTask;
        }
    }
}
