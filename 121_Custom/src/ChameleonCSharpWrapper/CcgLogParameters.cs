/*
 * Carries logging settings as properties set once in the constructor: verbosity, plus limits on
 * size, lifetime, FIFO length, windows and file count. It copies them field by field into an
 * sCcgLogParams struct for native use. Only ToStructEquivalent is overridden, so filling these
 * settings back from a struct throws NotSupportedException.
 */
using ChameleonCSharpWrapper.Internal;

namespace ChameleonCSharpWrapper
{
    public class CcgLogParameters : BaseChameleonInputOutput<ChameleonCSharpWrapper.Internal.sCcgLogParams>
    {
        public eCuLogVerbosity LoggerVerbosity { get; private set; }
        public int MaxLogSize { get; private set; }
        public int MaxImgSize { get; private set; }
        public int MaxLogLife { get; private set; }
        public int MaxLogFifoLength { get; private set; }
        public int MaxImgFifoSize { get; private set; }
        public int ShowWindows { get; private set; }
        public int MaxLogFileNumber { get; private set; }

        public CcgLogParameters(
            eCuLogVerbosity logVerbosity, 
            int maxLogSize, 
            int maxImgSize,
            int maxLogLife,
            int maxLogFifoLength,
            int maxImgFifoSize,
            int showWindows,
            int maxLogFileNumber
            )
        {
            LoggerVerbosity = logVerbosity;
            MaxLogSize = maxLogSize;
            MaxImgSize = maxImgSize;
            MaxLogLife = maxLogLife;
            MaxLogFifoLength = maxLogFifoLength;
            MaxImgFifoSize = maxImgFifoSize;
            ShowWindows = showWindows;
            MaxLogFileNumber = maxLogFileNumber;
        }

        /// <summary>
        /// The verbosity enum is stored as its int value in dVerbosity. Every other property goes
        /// unchanged into the d-prefixed field of the same name, with no range checks, so zero or
        /// negative limits pass through as given.
        /// </summary>
        internal override sCcgLogParams ToStructEquivalent()
        {
            ChameleonCSharpWrapper.Internal.sCcgLogParams ccgLogData = new ChameleonCSharpWrapper.Internal.sCcgLogParams
            {
                dVerbosity = (int)(eCuLogVerbosity)LoggerVerbosity,
                dMaxLogSize = MaxLogSize,
                dMaxImgSize = MaxImgSize,
                dMaxLogLife = MaxLogLife,
                dMaxLogFifoLength = MaxLogFifoLength,
                dMaxImgFifoSize = MaxImgFifoSize,
                dShowWindows = ShowWindows,
                dMaxLogFileNumber = MaxLogFileNumber
            };

            return ccgLogData;
        }
    }
}
