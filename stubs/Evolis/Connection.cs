// Stand-in for the Evolis SDK .NET binding: the connection to a printer, with only the calls the project
// makes. Each call acts on the simulated printer of StandIn.
using System.Collections.Generic;

namespace Evolis
{
    public class Connection
    {
        private bool _open;
        private ReturnCode _lastError = ReturnCode.OK;

        public bool Open(string name, OpenMode mode)
        {
            _open = name == StandIn.PrinterName && !StandIn.Off;
            return Done(_open, ReturnCode.KO_NC);
        }

        public void Close()
        {
            _open = false;
        }

        public ReturnCode GetLastError() => _lastError;

        public bool GetState(out State state)
        {
            if (!Reachable())
            {
                state = new State(State.MajorState.Off, State.MinorState.Off);
                return false;
            }

            state = new State(State.MajorState.Standby, State.MinorState.Ready);
            return true;
        }

        public bool GetStatus(ref Status status)
        {
            if (!Reachable())
            {
                return false;
            }

            var flags = new List<Status.Flag>();
            lock (StandIn.Sync)
            {
                switch (StandIn.Card)
                {
                    case StandIn.CardPlace.Bezel:
                        flags.Add(Status.Flag.IsEjected);
                        flags.Add(Status.Flag.Ejected);
                        flags.Add(Status.Flag.CARD_IN_BEZEL);
                        break;
                    case StandIn.CardPlace.Reader:
                        flags.Add(Status.Flag.AtReader);
                        flags.Add(Status.Flag.CARD_PULLED_INTO_PRINTER);
                        break;
                }

                if (StandIn.FeederCards == 0)
                {
                    flags.Add(Status.Flag.HoppError);
                }
            }

            status = new Status(flags);
            return true;
        }

        public bool SetInputTray(InputTray tray)
        {
            if (!Reachable()) return false;
            StandIn.InputTray = tray;
            return true;
        }

        public bool SetOutputTray(OutputTray tray)
        {
            if (!Reachable()) return false;
            StandIn.OutputTray = tray;
            return true;
        }

        public bool SetErrorTray(OutputTray tray)
        {
            if (!Reachable()) return false;
            StandIn.ErrorTray = tray;
            return true;
        }

        public bool SetBezelBehavior(BezelBehavior behavior) => Reachable();

        public bool SetBezelDelay(int seconds) => Reachable();

        /// <summary>
        /// CONTACTLESS brings a card to the reader: the one in the bezel, else one from the feeder.
        /// INSERTBACK pulls a card in the bezel back inside.
        /// </summary>
        public bool SetCardPos(CardPos position)
        {
            if (!Reachable()) return false;
            lock (StandIn.Sync)
            {
                if (StandIn.Card == StandIn.CardPlace.None)
                {
                    if (position != CardPos.CONTACTLESS || StandIn.InputTray != InputTray.FEEDER || StandIn.FeederCards == 0)
                    {
                        return Done(false, ReturnCode.KO_FAILED);
                    }

                    StandIn.FeederCards--;
                }

                StandIn.Card = StandIn.CardPlace.Reader;
                return true;
            }
        }

        /// <summary>The card inside goes out to the bezel.</summary>
        public bool EjectCard()
        {
            if (!Reachable()) return false;
            lock (StandIn.Sync)
            {
                if (StandIn.Card == StandIn.CardPlace.None) return Done(false, ReturnCode.KO_FAILED);
                StandIn.Card = StandIn.CardPlace.Bezel;
                return true;
            }
        }

        /// <summary>The card in the printer (or bezel) goes to the reject bin; with no card nothing moves.</summary>
        public bool RejectCard()
        {
            if (!Reachable()) return false;
            lock (StandIn.Sync)
            {
                if (StandIn.Card != StandIn.CardPlace.None)
                {
                    StandIn.Card = StandIn.CardPlace.None;
                    StandIn.RejectedCards++;
                }

                return true;
            }
        }

        internal bool Print()
        {
            if (!Reachable()) return false;
            lock (StandIn.Sync)
            {
                if (StandIn.Card != StandIn.CardPlace.Reader) return Done(false, ReturnCode.KO_FAILED);
                StandIn.PrintedCards++;
                return true;
            }
        }

        private bool Reachable()
        {
            return Done(_open && !StandIn.Off, ReturnCode.KO_NC);
        }

        private bool Done(bool ok, ReturnCode error)
        {
            _lastError = ok ? ReturnCode.OK : error;
            return ok;
        }
    }
}
