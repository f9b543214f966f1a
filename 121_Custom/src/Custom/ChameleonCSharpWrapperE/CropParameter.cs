/*
 * Holds a crop threshold byte and an eCropPrecision value and maps them to and from
 * CropParametersStruct, where the precision is carried as a single byte.
 */
using System.Text;
using Custom.ChameleonCSharpWrapperE.Internal;

namespace Custom.ChameleonCSharpWrapperE
{
    public class CropParameter : BaseChameleonInputOutput<CropParametersStruct>
    {
        public byte CropThreshold { get; private set; }
        public eCropPrecision CropPrecision { get; private set; }

        /// <summary>
        /// These are the values NativeGetParameters starts from when it builds this with new T():
        /// threshold 0 and NORMAL precision, until the native struct is copied in.
        /// </summary>
        public CropParameter()
        {
            CropThreshold = 0;
            CropPrecision = eCropPrecision.NORMAL;
        }

        public CropParameter(byte cropThreshold, eCropPrecision cropPrecision)
        {
            CropThreshold = cropThreshold;
            CropPrecision = cropPrecision;
        }

        /// <summary>
        /// The precision is cast to byte here and back in FillWithStructEquivalent, so a value
        /// survives the round trip only if it fits in one byte.
        /// </summary>
        internal override CropParametersStruct ToStructEquivalent()
        {
            return new CropParametersStruct()
            {
                bCropThreshold = CropThreshold,
                cropPrecision = (byte)CropPrecision
            };
        }

        public override string ToString()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.AppendLine($"CropThreshold = {CropThreshold}");
            strBuilder.AppendLine($"CropPrecision = {CropPrecision}");
            return strBuilder.ToString();
        }

        /// <summary>
        /// A native byte that matches no named eCropPrecision member is kept as its number, so
        /// ToString then prints the digits instead of a name.
        /// </summary>
        internal override void FillWithStructEquivalent(in CropParametersStruct cropParameterStruct)
        {
            CropThreshold = cropParameterStruct.bCropThreshold;
            CropPrecision = (eCropPrecision)cropParameterStruct.cropPrecision;
        }
    }
}
