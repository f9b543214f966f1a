using System;

namespace RALDATIA.Agent.Helpers
{
    public class Scope : IDisposable
    {
        private readonly Action _disposeAction;

        public static Scope Begin(Action disposeAction)
        {
            return new Scope(disposeAction);
        }

        private Scope(Action disposeAction)
        {
            _disposeAction = disposeAction;
        }

        public void Dispose()
        {
            _disposeAction.Invoke();
        }
    }
}
