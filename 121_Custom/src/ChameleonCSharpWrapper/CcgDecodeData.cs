/*
 * Holds a decode type and turns it into an sCcgDecodeData struct, storing the enum as its uint
 * value in DecodeType.
 */
using System.Text;

using ChameleonCSharpWrapper.Internal;

namespace ChameleonCSharpWrapper
{
    public class CcgDecodeData : BaseChameleonInputOutput<ChameleonCSharpWrapper.Internal.sCcgDecodeData>
    {
        public eCcgDecodeType CcgDecodeType { get; private set; }

        public CcgDecodeData(eCcgDecodeType decodeType)
        {
            CcgDecodeType = decodeType;
        }

        /// <summary>
        /// Only the outbound direction is overridden, so calling FillWithStructEquivalent on this
        /// type still throws NotSupportedException.
        /// </summary>
        internal override sCcgDecodeData ToStructEquivalent()
        {
            ChameleonCSharpWrapper.Internal.sCcgDecodeData toBuild = new ChameleonCSharpWrapper.Internal.sCcgDecodeData
            {
                DecodeType = (uint)(eCcgDecodeType)CcgDecodeType
            };

            return toBuild;
        }

        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();

            builder.AppendLine($"CcgDecodeType = {CcgDecodeType}");

            return builder.ToString();
        }
    }
}
