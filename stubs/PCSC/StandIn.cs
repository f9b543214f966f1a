// Stand-in for pcsc-sharp: the simulated smart-card subsystem behind the context, reader and monitors.
// It lists one reader; a test lays a card (its UID) on it or lifts it, which the running monitors report.
using System;
using System.Collections.Generic;
using PCSC.Monitoring;

namespace PCSC
{
    public static class StandIn
    {
        public const string ReaderName = "ACS ACR122U PICC Interface 00 00 (stand-in)";

        internal static readonly object Sync = new object();
        internal static readonly List<SCardMonitor> Monitors = new List<SCardMonitor>();

        public static byte[] CardUid { get; private set; }

        /// <summary>Lays a card with this UID on the reader.</summary>
        public static void PresentCard(byte[] uid)
        {
            SCardMonitor[] monitors;
            lock (Sync)
            {
                CardUid = uid;
                monitors = Monitors.ToArray();
            }

            foreach (var monitor in monitors)
            {
                monitor.RaiseCardInserted();
            }
        }

        /// <summary>Lifts the card from the reader.</summary>
        public static void RemoveCard()
        {
            SCardMonitor[] monitors;
            lock (Sync)
            {
                CardUid = null;
                monitors = Monitors.ToArray();
            }

            foreach (var monitor in monitors)
            {
                monitor.RaiseCardRemoved();
            }
        }
    }
}
