using System;
using RALDATIA.Common;

namespace RALDATIA.UI.Common
{
    /// <summary>
    /// Base of the window view models: property change notification and a busy flag that is set
    /// while a BeginBusyScope is open (scopes may nest).
    /// </summary>
    public abstract class ViewModelBase : ObservableObject
    {
        private int _busyCount;

        public bool IsBusy => _busyCount > 0;

        public IDisposable BeginBusyScope()
        {
            _busyCount++;
            OnPropertyChanged(nameof(IsBusy));
            return new BusyScope(this);
        }

        private sealed class BusyScope(ViewModelBase owner) : IDisposable
        {
            private bool _disposed;

            public void Dispose()
            {
                if (_disposed)
                    return;
                _disposed = true;
                owner._busyCount--;
                owner.OnPropertyChanged(nameof(IsBusy));
            }
        }
    }
}
