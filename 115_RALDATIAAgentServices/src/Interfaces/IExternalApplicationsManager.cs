/*
 * Contract for opening applications by variable name, activating and closing them, and exposing
 * them as an observable collection with an event tied to the first addition.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using RALDATIA.Agent.Services.Models;

namespace RALDATIA.Agent.Services.Interfaces
{
    public interface IExternalApplicationsManager
    {
        Task<bool> OpenApplication(string variableName);
        void CloseApplications();
        void ActivateApplication(ExternalApplication application);
        event EventHandler FirstItemWillBeAdded;
        ObservableCollection<ExternalApplication> ExternalApplications { get; }
    }
}
