/*
 * Mirrors a native field-position struct as seven signed integers: four scan coordinates, a dpi
 * value, and two void values. FillWithStructEquivalent copies each field with no conversion,
 * scaling or range check, and ToString prints one "Name = value" line per property in declaration
 * order.
 */
using Custom.ChameleonCSharpWrapperE.Internal;

namespace Custom.ChameleonCSharpWrapperE
{
    public class DecoderFieldPosition : BaseChameleonInputOutput<sDecoderFieldPosition>
    {
        public int ScanLeft { get; private set; }
        public int ScanTop { get; private set; }
        public int ScanWidth { get; private set; }
        public int ScanHeight { get; private set; }
        public int ScanDpi { get; private set; }
        public int VoidTop { get; private set; }
        public int VoidHeight { get; private set; }

        /// <summary>
        /// Every value is signed, so negative native values pass through unchanged. No value is
        /// scaled by ScanDpi here.
        /// </summary>
        internal override void FillWithStructEquivalent(in sDecoderFieldPosition structEquivalent)
        {
            ScanLeft = structEquivalent.scanLeft;
            ScanTop = structEquivalent.scanTop;
            ScanWidth = structEquivalent.scanWidth;
            ScanHeight = structEquivalent.scanHeight;
            ScanDpi = structEquivalent.scanDpi;
            VoidTop = structEquivalent.voidTop;
            VoidHeight = structEquivalent.voidHeight;
        }

        public override string ToString()
        {
            var stringBuilder = new System.Text.StringBuilder();
            stringBuilder.AppendLine($"ScanLeft = {ScanLeft}");
            stringBuilder.AppendLine($"ScanTop = {ScanTop}");
            stringBuilder.AppendLine($"ScanWidth = {ScanWidth}");
            stringBuilder.AppendLine($"ScanHeight = {ScanHeight}");
            stringBuilder.AppendLine($"ScanDpi = {ScanDpi}");
            stringBuilder.AppendLine($"VoidTop = {VoidTop}");
            stringBuilder.AppendLine($"VoidHeight = {VoidHeight}");

            return stringBuilder.ToString();
        }
    }
}
