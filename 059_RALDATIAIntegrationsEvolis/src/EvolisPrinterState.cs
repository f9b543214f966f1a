using Evolis;
using static Evolis.State;

namespace RALDATIA.Integrations.Evolis
{
    /// <summary>
    /// The state of an Evolis printer detected by <see cref="EvolisDevice"/>.
    /// </summary>
    /// <param name="Reachable">The printer responds over its connection.</param>
    /// <param name="Ready">The printer is ready for printing.</param>
    public readonly record struct EvolisPrinterState(
        bool Reachable,
        bool Ready,
        MajorState Major,
        MinorState Minor,
        string Message)
    {
        /// <summary>
        /// An unreachable printer is shown as Off/Off and never Ready.
        /// </summary>
        public static EvolisPrinterState NotReachable(string message) =>
            new EvolisPrinterState(false, false, MajorState.Off, MinorState.Off, message);
    }

    /// <summary>
    /// Classification of the Evolis SDK return codes.
    /// </summary>
    public static class EvolisReturnCodes
    {
        /// <summary>
        /// The connection itself failed. The communication must be opened again.
        /// </summary>
        public static bool IsLinkFailure(global::Evolis.ReturnCode code)
        {
            // These codes mark the link as lost and make the next Acquire reopen the connection.
            // Other failure codes leave it open.
            switch (code)
            {
                case global::Evolis.ReturnCode.KO_CO:    // -2
                case global::Evolis.ReturnCode.KO_CS:    // -7
                case global::Evolis.ReturnCode.KO_NI:    // -60
                case global::Evolis.ReturnCode.KO_NF:    // -61
                case global::Evolis.ReturnCode.KO_TI:    // -64
                case global::Evolis.ReturnCode.KO_TO:    // -80
                case global::Evolis.ReturnCode.KO_NC:    // -81
                case global::Evolis.ReturnCode.KO_LIB:   // -500
                case global::Evolis.ReturnCode.KO_LCOMM: // -501
                case global::Evolis.ReturnCode.KO_CU:    // -10000
                case global::Evolis.ReturnCode.KO_CC:    // -10001
                case global::Evolis.ReturnCode.KO_CD:    // -10002
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The printer reported a failure that is not a link failure.
        /// </summary>
        public static bool IsPrinterFault(global::Evolis.ReturnCode code)
        {
            // OK is neither a link failure nor a printer fault.
            return code != global::Evolis.ReturnCode.OK && !IsLinkFailure(code);
        }
    }

    /// <summary>
    /// Classification of the Evolis printer states.
    /// </summary>
    public static class EvolisStates
    {
        /// <summary>
        /// The printer cannot accept a job.
        /// </summary>
        public static bool IsOffline(MinorState minor)
        {
            // These minor states count as offline even if the major state is not Off.
            return minor == MinorState.Off ||
                   minor == MinorState.Lost ||
                   minor == MinorState.Application;
        }
    }
}
