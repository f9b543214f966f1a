/*
 * Generic wrapper exposing one value of any type T, fixed when the instance is built.
 */
namespace RALDATIA.Messages;

public class CodeScannedProcessResponse<T>(T data)
{
    public T Data { get; } = data;
}
