using System.Text;

namespace Custom.ChameleonCSharpWrapperE
{
    /// <summary>
    /// Defines the <see cref="ChameleonFeatures" />
    /// </summary>
    public class ChameleonFeatures
    {
        /// <summary>
        /// Gets the Features
        /// </summary>
        public uint Features { get; private set; }

        /// <summary>
        /// Each call returns a new instance whose Features start at 0, so flags from one builder
        /// never leak into another.
        /// </summary>
        public static ChameleonFeatures GetFeatures() => new ChameleonFeatures();
        /// <summary>
        /// The AddFeatures
        /// </summary>
        /// <param name="workingParams">The <see cref="eChameleonFeatures" /></param>
        /// <returns>The <see cref="ChameleonFeatures" /></returns>
        public ChameleonFeatures AddFeatures(eChameleonFeatures workingParams)
        {
            // OR-ing means adding a flag twice changes nothing, and no method here removes a flag
            // once set. Returning this lets calls be chained.
            Features |= (uint)workingParams;
            return this;
        }
        /// <summary>
        /// The ToString
        /// </summary>
        /// <returns>The <see cref="string" /></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            // AppendLine adds a trailing newline, so the returned text always ends with a line
            // break.
            sb.AppendLine($"{nameof(Features)} = {Features}");
            return sb.ToString();
        }
    }
}
