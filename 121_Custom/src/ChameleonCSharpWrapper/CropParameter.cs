/*
 * Holds a crop threshold and crop precision and converts them to and from the native
 * CropParametersStruct, with the precision stored as a byte. ToStructEquivalent builds the struct
 * that is sent to native code, and FillWithStructEquivalent loads a struct that native code
 * returned.
 */
using System.Text;

using ChameleonCSharpWrapper.Internal;

namespace ChameleonCSharpWrapper;

public class CropParameter : BaseChameleonInputOutput<CropParametersStruct>
{
    public byte CropThreshold { get; private set; }
    public eCropPrecision CropPrecision { get; private set; }

    /// <summary>
    /// With no arguments the threshold is 0 and the precision is NORMAL.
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
    /// The enum is narrowed to a byte here and widened back in FillWithStructEquivalent, so both
    /// values round-trip as long as the precision value fits in 0–255.
    /// </summary>
    internal override CropParametersStruct ToStructEquivalent()
    {
        CropParametersStruct ret = new()
        {
            bCropThreshold = CropThreshold,
            cropPrecision = (byte)CropPrecision
        };
        return ret;
    }

    public override string ToString()
    {
        StringBuilder ret = new();

        ret.AppendLine($"CropThreshold = {CropThreshold}");
        ret.AppendLine($"CropPrecision = {CropPrecision}");

        return ret.ToString();
    }

    internal override void FillWithStructEquivalent(in CropParametersStruct cropParameterStruct)
    {
        CropThreshold = cropParameterStruct.bCropThreshold;
        CropPrecision = (eCropPrecision)cropParameterStruct.cropPrecision;
    }
}
