// Stand-in for pcsc-sharp (namespace PCSC.Monitoring): card and device monitors. The card monitor
// reports the cards StandIn lays on or lifts from its reader while it is started.
using System;
using System.Collections.Generic;
using PCSC.Exceptions;

namespace PCSC.Monitoring
{
    public class CardStatusEventArgs : EventArgs
    {
        public CardStatusEventArgs(string readerName, byte[] atr)
        {
            ReaderName = readerName;
            Atr = atr;
        }

        public string ReaderName { get; }

        public byte[] Atr { get; }
    }

    public class StatusChangeEventArgs : EventArgs
    {
        public string ReaderName { get; set; }
    }

    public class DeviceChangeEventArgs : EventArgs
    {
        public IEnumerable<string> AllReaders { get; set; } = Array.Empty<string>();

        public IEnumerable<string> AttachedReaders { get; set; } = Array.Empty<string>();

        public IEnumerable<string> DetachedReaders { get; set; } = Array.Empty<string>();
    }

    public delegate void CardInsertedEvent(object sender, CardStatusEventArgs e);

    public delegate void CardRemovedEvent(object sender, CardStatusEventArgs e);

    public delegate void StatusChangeEvent(object sender, StatusChangeEventArgs e);

    public delegate void MonitorExceptionEvent(object sender, PCSCException exception);

    public delegate void DeviceChangeEvent(object sender, DeviceChangeEventArgs e);

    public interface ISCardMonitor : IDisposable
    {
        event CardInsertedEvent CardInserted;
        event CardRemovedEvent CardRemoved;
        event StatusChangeEvent StatusChanged;
        event MonitorExceptionEvent MonitorException;

        bool Monitoring { get; }

        void Start(string readerName);

        void Cancel();
    }

    public interface IDeviceMonitor : IDisposable
    {
        event DeviceChangeEvent StatusChanged;

        void Start();

        void Cancel();
    }

    internal class SCardMonitor : ISCardMonitor
    {
        private string _readerName;

        public event CardInsertedEvent CardInserted;
        public event CardRemovedEvent CardRemoved;
        public event StatusChangeEvent StatusChanged;
        public event MonitorExceptionEvent MonitorException;

        public bool Monitoring { get; private set; }

        public void Start(string readerName)
        {
            _readerName = readerName;
            lock (StandIn.Sync)
            {
                StandIn.Monitors.Add(this);
                Monitoring = true;
            }
        }

        public void Cancel()
        {
            lock (StandIn.Sync)
            {
                StandIn.Monitors.Remove(this);
                Monitoring = false;
            }
        }

        public void Dispose() => Cancel();

        internal void RaiseCardInserted()
        {
            StatusChanged?.Invoke(this, new StatusChangeEventArgs { ReaderName = _readerName });
            CardInserted?.Invoke(this, new CardStatusEventArgs(_readerName, new byte[] { 0x3B, 0x8F }));
        }

        internal void RaiseCardRemoved()
        {
            StatusChanged?.Invoke(this, new StatusChangeEventArgs { ReaderName = _readerName });
            CardRemoved?.Invoke(this, new CardStatusEventArgs(_readerName, Array.Empty<byte>()));
        }
    }

    public class MonitorFactory
    {
        public static MonitorFactory Instance { get; } = new MonitorFactory();

        public ISCardMonitor Create(SCardScope scope) => new SCardMonitor();
    }

    public class DeviceMonitorFactory
    {
        public static DeviceMonitorFactory Instance { get; } = new DeviceMonitorFactory();

        public IDeviceMonitor Create(SCardScope scope) => new DeviceMonitor();

        private class DeviceMonitor : IDeviceMonitor
        {
            public event DeviceChangeEvent StatusChanged;

            public void Start()
            {
            }

            public void Cancel()
            {
            }

            public void Dispose()
            {
            }
        }
    }
}
