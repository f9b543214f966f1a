using System;
using System.Threading.Tasks;

namespace RALDATIA.UI.Common
{
    /// <summary>
    /// ICommand over an asynchronous delegate without the command parameter; it cannot run again
    /// while a run is in progress.
    /// </summary>
    public class DelegateCommandAsync : DelegateCommandAsync<object>
    {
        public DelegateCommandAsync(Func<Task> execute, Func<bool> canExecute = null)
            : base(_ => execute(), canExecute == null ? null : _ => canExecute())
        {
        }
    }
}
