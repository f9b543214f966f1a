// Stand-in for the Evolis SDK: the simulated printer behind Connection. It holds the one card position,
// the feeder and reject bin counts and the selected trays. Tests (the "user" at the printer) insert a
// card into the bezel, take a card from it, or switch the printer off.
using System;

namespace Evolis
{
    public static class StandIn
    {
        public enum CardPlace
        {
            None,
            Bezel,
            Reader,
        }

        public const string PrinterName = "Evolis Primacy 2 (stand-in)";

        internal static readonly object Sync = new object();

        private static CardPlace _card;

        /// <summary>Raised on every move of the card, with its new place.</summary>
        public static event Action<CardPlace> CardMoved;

        public static CardPlace Card
        {
            get => _card;
            internal set
            {
                _card = value;
                CardMoved?.Invoke(value);
            }
        }

        public static int FeederCards { get; set; } = 100;

        public static int RejectedCards { get; internal set; }

        public static int PrintedCards { get; internal set; }

        public static bool Off { get; set; }

        public static InputTray InputTray { get; internal set; } = InputTray.FEEDER;

        public static OutputTray OutputTray { get; internal set; } = OutputTray.STANDARD;

        public static OutputTray ErrorTray { get; internal set; } = OutputTray.ERR;

        /// <summary>A user puts a card into the bezel.</summary>
        public static void InsertCard()
        {
            lock (Sync) Card = CardPlace.Bezel;
        }

        /// <summary>A user takes the card waiting in the bezel.</summary>
        public static bool TakeCard()
        {
            lock (Sync)
            {
                if (Card != CardPlace.Bezel) return false;
                Card = CardPlace.None;
                return true;
            }
        }

        public static void Reset()
        {
            lock (Sync)
            {
                Card = CardPlace.None;
                FeederCards = 100;
                RejectedCards = 0;
                PrintedCards = 0;
                Off = false;
            }
        }
    }
}
