/*
 * Wraps a single code string in a read-only property set by the constructor.
 */
namespace RALDATIA.Messages;

public class CodeScannedProcessRequest(string code)
{
    public string Code { get; } = code;
}
