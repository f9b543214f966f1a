/*
 * Managed form of the decode-type setting: it holds one eCcgDecodeType and turns it into an
 * sCcgDecodeData whose DecodeType field gets the enum's numeric value as a uint.
 */
namespace Custom.ChameleonCSharpWrapperE
{
    using Custom.ChameleonCSharpWrapperE.Internal;
    using System.Text;

    public class CcgDecodeData : BaseChameleonInputOutput<sCcgDecodeData>
    {
        public eCcgDecodeType CcgDecodeType { get; private set; }

        public CcgDecodeData(eCcgDecodeType decodeType)
        {
            CcgDecodeType = decodeType;
        }

        internal override sCcgDecodeData ToStructEquivalent()
        {
            sCcgDecodeData ccgDecodeParams = new()
            {
                DecodeType = (uint)CcgDecodeType,
            };
            return ccgDecodeParams;
        }

        public override string ToString()
        {
            StringBuilder sbValue = new();
            // AppendLine adds a line terminator, so the returned text ends with a newline.
            sbValue.AppendLine($"CcgDecodeType = {CcgDecodeType}");
            return sbValue.ToString();
        }
    }
}
