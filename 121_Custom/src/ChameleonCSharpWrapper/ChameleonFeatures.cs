/*
 * Collects eChameleonFeatures flags into one unsigned mask that starts at zero and grows through
 * chained AddFeatures calls; ToString prints that mask as a decimal number.
 */
using System.Text;

namespace ChameleonCSharpWrapper
{
    public class ChameleonFeatures
    {
        public static ChameleonFeatures GetFeatures()
        {
            return new ChameleonFeatures();
        }

        public uint Features { get; private set; }

        public ChameleonFeatures AddFeatures(eChameleonFeatures workingParams)
        {
            // Bitwise OR keeps the flags already set, so adding the same flag twice leaves the
            // mask unchanged.
            Features |= (uint)workingParams;
            return this;
        }

        public override string ToString()
        {
            StringBuilder sb = new();
            sb.AppendLine($"Features = {Features}");
            return sb.ToString();
        }
    }
}
