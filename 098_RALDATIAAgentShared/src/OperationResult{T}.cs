using RALDATIA.Agent.Shared.Enums;

namespace RALDATIA.Agent.Shared;

/// <summary>
/// An <see cref="OperationResult"/> with the data the operation produced. A result made from
/// data is successful, even when the data is null.
/// </summary>
public class OperationResult<T> : OperationResult
{
    public OperationResult()
    {
    }

    public OperationResult(T data)
    {
        Data = data;
    }

    public OperationResult(T data, string message)
        : this(true, message, data)
    {
    }

    public OperationResult(string message)
        : base(message)
    {
    }

    public OperationResult(string message, OperationResultCode errorCode)
        : base(message, errorCode)
    {
    }

    public OperationResult(bool isSuccess, string message, T data = default)
        : base(isSuccess, message)
    {
        Data = data;
    }

    public T Data { get; set; }
}
