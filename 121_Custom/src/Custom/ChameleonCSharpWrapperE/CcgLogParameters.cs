/*
 * Managed form of the logging settings passed to the native side. The constructor fixes eight
 * values, and ToStructEquivalent copies them one-for-one into an sCcgLogParams, which the
 * inherited Pointer wraps for a native call. FillWithStructEquivalent is not overridden, so
 * calling it throws.
 */
namespace Custom.ChameleonCSharpWrapperE
{
    using Custom.ChameleonCSharpWrapperE.Internal;
    using Custom.ChameleonCSharpWrapperE.Internal.Log;
    using Custom.ChameleonCSharpWrapperE.Native;

    public class CcgLogParameters : BaseChameleonInputOutput<sCcgLogParams>
    {
        public eCuLogVerbosity LoggerVerbosity { get; private set; }
        public int MaxLogSize { get; private set; }
        public int MaxImgSize { get; private set; }
        public int MaxLogLife { get; private set; }
        public int MaxLogFifoLength { get; private set; }
        public int MaxImgFifoSize { get; private set; }
        public int ShowWindows { get; private set; }
        public int MaxLogFileNumber { get; private set; }

        /// <summary>
        /// Stores the arguments as given, with no range checks; the setters are private and only
        /// this constructor assigns them, so an instance keeps these values.
        /// </summary>
        public CcgLogParameters(eCuLogVerbosity logVerbosity, int maxLogSize, int maxImgSize, int maxLogLife
            , int maxLogFifoLength, int maxImgFifoSize, int showWindows, int maxLogFileNumber)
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

        internal override sCcgLogParams ToStructEquivalent()
        {
            sCcgLogParams ccgLogParameters = new()
            {
                dVerbosity = (int)LoggerVerbosity,
                dMaxLogSize = MaxLogSize,
                dMaxImgSize = MaxImgSize,
                dMaxLogLife = MaxLogLife,
                dMaxLogFifoLength = MaxLogFifoLength,
                dMaxImgFifoSize = MaxImgFifoSize,
                dShowWindows = ShowWindows,
                dMaxLogFileNumber = MaxLogFileNumber
            };
            return ccgLogParameters;
        }
    }
}
