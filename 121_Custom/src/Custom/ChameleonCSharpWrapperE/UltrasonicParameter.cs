/*
 * Carries three byte settings in both directions. FillWithStructEquivalent reads them from the
 * native UltrasonicParametersStruct, and ToStructEquivalent builds a new struct from them field
 * for field. The values are never validated, so any byte passes through.
 */
using Custom.ChameleonCSharpWrapperE.Internal;
using System.Text;

namespace Custom.ChameleonCSharpWrapperE
{
    /// <summary>
    /// Class of Ultrasonic Parameters methods.
    /// </summary>
    public class UltrasonicParameter : BaseChameleonInputOutput<UltrasonicParametersStruct>
    {
        /// <summary>
        /// A raw byte, not the PeakFilter enum. A caller holding that enum casts it, so
        /// PeakFilter.High gives 2. SpaceThreshold works the same way with its enum of the same
        /// name.
        /// </summary>
        public byte PeakFilter { get; private set; }
        public byte ADCThreshold { get; private set; }
        public byte SpaceThreshold { get; private set; }

        /// <summary>
        /// All zeros, which by value matches PeakFilter.Off and SpaceThreshold.Stop. Zero has no
        /// named meaning for ADCThreshold.
        /// </summary>
        public UltrasonicParameter()
        {
            this.PeakFilter = 0;
            this.ADCThreshold = 0;
            this.SpaceThreshold = 0;
        }

        /// <summary>
        /// UltrasonicParameter constructor.
        /// </summary>
        /// <param name="peakFilter">Ultrasound filter. </param>
        /// <param name="adcThreshold">Ultrasound discharge detection experimental value. </param>
        /// <param name="spaceThreshold">Space threshold. </param>
        public UltrasonicParameter(byte peakFilter, byte adcThreshold, byte spaceThreshold)
        {
            this.PeakFilter = peakFilter;
            this.ADCThreshold = adcThreshold;
            this.SpaceThreshold = spaceThreshold;
        }

        /// <summary>
        /// Overwrites all three settings, replacing whatever either constructor set.
        /// </summary>
        internal override void FillWithStructEquivalent(in UltrasonicParametersStruct structEquivalent)
        {
            PeakFilter = structEquivalent.bPeakFilter;
            ADCThreshold = structEquivalent.bADCThreshold;
            SpaceThreshold = structEquivalent.bSpaceThreshold;
        }

        /// <summary>
        /// Filling from a struct and then calling this returns the same three bytes, so a
        /// read-modify-write cycle keeps any field that was not changed.
        /// </summary>
        internal override UltrasonicParametersStruct ToStructEquivalent()
        {
            var result = new UltrasonicParametersStruct
            {
                bPeakFilter = PeakFilter,
                bADCThreshold = ADCThreshold,
                bSpaceThreshold = SpaceThreshold,
            };
            return result;
        }

        /// <summary>
        /// Prints one "Name = value" line per setting, as decimal bytes.
        /// </summary>
        public override string ToString()
        {
            var stringBuilder = new StringBuilder();

            stringBuilder.AppendLine($"PeakFilter = {PeakFilter}");
            stringBuilder.AppendLine($"ADCThreshold = {ADCThreshold}");
            stringBuilder.AppendLine($"SpaceThreshold = {SpaceThreshold}");

            return stringBuilder.ToString();
        }
    }
    
}
