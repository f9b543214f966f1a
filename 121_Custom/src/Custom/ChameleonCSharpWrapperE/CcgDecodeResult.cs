/*
 * Turns a native decode result into managed values. The numeric fields are cast to the library's
 * enums or copied as they are. The data pointer and its length are turned into a string through
 * TypeUtils.PointerToString.
 */
using Custom.ChameleonCSharpWrapperE.Internal;

namespace Custom.ChameleonCSharpWrapperE
{
    public class CcgDecodeResult : BaseChameleonInputOutput<sCcgDecodeResult>
    {
        public eCcgDecodeType CcgDecodeType { get; private set; }
        public CuResult ReturnCode { get; private set; }
        public uint Rows { get; private set; }
        public uint Cols { get; private set; }
        /// <summary>
        /// Computed from the character count of Data, not read from the struct, so it is 0 whenever
        /// Data is null.
        /// </summary>
        public uint DataLength => (uint)(Data == null ? 0 : Data.Length);
        public string Data { get; private set; }

        internal override void FillWithStructEquivalent(in sCcgDecodeResult structEquivalent)
        {
            // Both casts are unchecked, so a native value with no matching member is kept and
            // prints as a plain number.
            CcgDecodeType = (eCcgDecodeType)structEquivalent.decodeType;
            ReturnCode = (CuResult)structEquivalent.result;
            Rows = structEquivalent.rows;
            Cols = structEquivalent.cols;
            
            Data = TypeUtils.PointerToString(structEquivalent.ptrData, structEquivalent.data_length);
        }

        public override string ToString()
        {
            var tempString = new System.Text.StringBuilder();
            tempString.AppendLine($"Decode type = {CcgDecodeType}");
            // A null Data prints as the single line "Data = null". Otherwise the label and the
            // text are printed on separate lines.
            if (Data != null)
            {
                tempString.AppendLine("Data = ");
                tempString.AppendLine(Data);
            }
            else
            {
                tempString.AppendLine("Data = null");
            }

            return tempString.ToString();
        }
    }
}
