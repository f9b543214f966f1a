/*
 * Wraps a failed OperationResult in an exception that carries its Message; ThrowIfNotSuccessful
 * throws only when IsSuccess is false.
 */
namespace RALDATIA.Agent.Shared.Exceptions;

public class OperationException(OperationResult operationResult) : Exception(operationResult.Message)
{
    public static void ThrowIfNotSuccessful(OperationResult operationResult)
    {
        if (!operationResult.IsSuccess)
        {
            throw new OperationException(operationResult);
        }
    }
}
