/*
 * Holds three millisecond timing values and converts them to and from the native _sCHLoopParams
 * struct through the two base-class overrides. One override fills the properties from a struct and
 * the other builds a struct from them. The private setters leave the constructors and
 * FillWithStructEquivalent as the only places that change the values.
 */
using Custom.ChameleonCSharpWrapperE.Internal;
using System;
using System.Text;

namespace Custom.ChameleonCSharpWrapperE
{
    public class CHLoopParams : BaseChameleonInputOutput<Internal._sCHLoopParams>
    {
        public UInt32 PollingStatusTimeMs { get; private set; }
        public UInt32 PaperMinTimeFreeMs { get; private set; }
        public UInt32 PaperMinTimeCoverMs { get; private set; }

        /// <summary>
        /// NativeGetParameters builds outputs with new T() before filling them, so this constructor
        /// is required; all three values stay 0 until FillWithStructEquivalent runs.
        /// </summary>
        public CHLoopParams()
        {
            PollingStatusTimeMs = 0;
            PaperMinTimeFreeMs = 0;
            PaperMinTimeCoverMs = 0;
        }

        /// <summary>
        /// The order is polling, then free, then cover; both paper times are UInt32, so passing
        /// them swapped compiles and silently swaps their meaning.
        /// </summary>
        public CHLoopParams(UInt32 pollingStatusMs, UInt32 paperMinTimeFreeMs, UInt32 paperMinTimeCoverMs)
        {
            this.PollingStatusTimeMs = pollingStatusMs;
            this.PaperMinTimeCoverMs = paperMinTimeCoverMs;
            this.PaperMinTimeFreeMs = paperMinTimeFreeMs;
        }

        internal override void FillWithStructEquivalent(in _sCHLoopParams structEquivalent)
        {
            PollingStatusTimeMs = structEquivalent.polling_status_time_ms;
            PaperMinTimeFreeMs = structEquivalent.paper_min_time_free_ms;
            PaperMinTimeCoverMs = structEquivalent.paper_min_time_cover_ms;
        }

        internal override _sCHLoopParams ToStructEquivalent()
        {
            return new _sCHLoopParams
            {
                polling_status_time_ms = PollingStatusTimeMs,
                paper_min_time_cover_ms = PaperMinTimeCoverMs,
                paper_min_time_free_ms = PaperMinTimeFreeMs
            };
        }

        /// <summary>
        /// Writes one line per property, each ending in a newline; new CHLoopParams(100, 200, 300)
        /// gives "PollingStatusTimeMs = 100", then "PaperMinTimeFreeMs = 200", then
        /// "PaperMinTimeCoverMs = 300".
        /// </summary>
        public override string ToString()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.AppendLine($"PollingStatusTimeMs = {PollingStatusTimeMs}");
            strBuilder.AppendLine($"PaperMinTimeFreeMs = {PaperMinTimeFreeMs}");
            strBuilder.AppendLine($"PaperMinTimeCoverMs = {PaperMinTimeCoverMs}");
            return strBuilder.ToString();
        }
    }
}
