using RALDATIA.Agent.Shared.Enums;

namespace RALDATIA.Agent.Shared;

/// <summary>
/// Outcome of an operation: success, or failure with a message. A failure may carry an error
/// code; with <see cref="OperationResultCode.CustomErrorCode"/> the message holds the server's code.
/// </summary>
public class OperationResult
{
    public OperationResult()
    {
        IsSuccess = true;
        ErrorCode = OperationResultCode.Ok;
    }

    public OperationResult(string message)
        : this(false, message)
    {
    }

    public OperationResult(string message, OperationResultCode errorCode)
        : this(false, message)
    {
        ErrorCode = errorCode;
    }

    public OperationResult(bool isSuccess, string message)
    {
        IsSuccess = isSuccess;
        Message = message;
        ErrorCode = isSuccess ? OperationResultCode.Ok : OperationResultCode.Undefined;
    }

    public bool IsSuccess { get; set; }

    public bool IsSuccessful => IsSuccess;

    public string Message { get; set; }

    public OperationResultCode ErrorCode { get; set; }
}
