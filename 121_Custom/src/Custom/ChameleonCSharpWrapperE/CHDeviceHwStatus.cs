/*
 * Copies three hardware status flags from the native sCHDeviceHwStatus struct into read-only
 * properties and prints them one per line.
 */
using Custom.ChameleonCSharpWrapperE.Internal;

namespace Custom.ChameleonCSharpWrapperE
{
    public class CHDeviceHwStatus : BaseChameleonInputOutput<sCHDeviceHwStatus>
    {
        public uint HardwareErrorFlag { get; private set; }
        public uint PaperJammedFlag { get; private set; }
        public uint CoverOpenFlag { get; private set; }

        /// <summary>
        /// Each flag keeps its raw uint value and is not turned into a bool, so callers decide what
        /// each number means.
        /// </summary>
        internal override void FillWithStructEquivalent(in sCHDeviceHwStatus structEquivalent)
        {
            HardwareErrorFlag = structEquivalent.hardware_error_flag;
            PaperJammedFlag = structEquivalent.paper_jammed_flag;
            CoverOpenFlag = structEquivalent.cover_open_flag;
        }

        /// <summary>
        /// Prints one "Name = value" line per flag in declaration order.
        /// </summary>
        public override string ToString()
        {
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.AppendLine($"HardwareErrorFlag = {HardwareErrorFlag}");
            stringBuilder.AppendLine($"PaperJammedFlag = {PaperJammedFlag}");
            stringBuilder.AppendLine($"CoverOpenFlag = {CoverOpenFlag}");

            return stringBuilder.ToString();
        }
    }
}
