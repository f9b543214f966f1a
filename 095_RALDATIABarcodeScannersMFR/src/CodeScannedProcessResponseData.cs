/*
 * Immutable holder of the code returned after a scanned code is processed.
 */
namespace RALDATIA.BarcodeScanners.MFR;

public class CodeScannedProcessResponseData
{
    public CodeScannedProcessResponseData(
        string code
    )
    {
        Code = code;
    }

    public string Code { get; }
}
